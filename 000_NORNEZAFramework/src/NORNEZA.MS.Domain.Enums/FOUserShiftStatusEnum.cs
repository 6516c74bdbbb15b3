namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 人员处理状态
    /// </summary>
    public enum FOUserShiftStatusEnum
    {
        /// <summary>
        /// 待处理
        /// </summary>
        Wait = 0,
        /// <summary>
        /// 未签到
        /// </summary>
        UnAccept = 0,
        /// <summary>
        /// 未处理
        /// </summary>
        NONE = 0,
        /// <summary>
        /// 待办理
        /// </summary>
        WaitHandle = 0,
        /// <summary>
        /// 已确认
        /// </summary>
        Approved = 1,
        /// <summary>
        /// 已签到
        /// </summary>
        Accepted = 1,
        /// <summary>
        /// 已确认
        /// </summary>
        Sure = 1,
        /// <summary>
        /// 已完成
        /// </summary>
        Finished = 1,
    
        /// <summary>
        /// 初始
        /// </summary>
        初始 = 0,
        /// <summary>
        /// 待办
        /// </summary>
        待办 = 0,
        /// <summary>
        /// 已完成
        /// </summary>
        已完成 = 1,
        /// <summary>
        /// 已提交
        /// </summary>
        已提交 = 1,

        未完成 = 0,

        切换中 = 1,

        /// <summary>
        /// 已签字
        /// </summary>
        已签字 = 1,

        /// <summary>
        /// 已处理
        /// </summary>
        已处理 = 1,

        /// <summary>
        /// 已确认
        /// </summary>
        Confirm = 1,

        /// <summary>
        /// 未签字
        /// </summary>
        未签字 = 0,


        /// <summary>
        /// 未处理
        /// </summary>
        UnDo = 0,



        /// <summary>
        /// 已处理
        /// </summary>
        Done = 1,



        /// <summary>
        /// 处理中
        /// </summary>
        Dealing = 0,



        /// <summary>
        /// 已处理
        /// </summary>
        Dealed = 1,

        /// <summary>
        /// 作业中（驳回后重新办理）
        /// </summary>
        WORK = 0,

        /// <summary>
        /// 上岗（工作票审批通过）
        /// </summary>
        OnDuty = 2,
    }
}

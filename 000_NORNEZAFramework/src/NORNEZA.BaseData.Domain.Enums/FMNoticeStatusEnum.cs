namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 通知任务状态
    /// </summary>
    public enum FMNoticeStatusEnum
    {
        /// <summary>
        /// 进行中
        /// </summary>
        HaveInHand = 0,

        /// <summary>
        /// 待处理
        /// </summary>
        Pending = 1,

        /// <summary>
        /// 已完成
        /// </summary>
        OverTask = 2,

        未办理 = 0,

        已办理 = 1,

        超过期限 = 2,


        /// <summary>
        /// 已完成
        /// </summary>
        已完成 = 1,



        /// <summary>
        /// 已完成超时
        /// </summary>
        已完成超时 = 2,



        /// <summary>
        /// 已读
        /// </summary>
        已读 = 3,
    }
}

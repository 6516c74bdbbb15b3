namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 通知任务状态
    /// </summary>
    public enum FMNoticeStatusEnum
    {
        /// <summary>
        /// 期限内已处理
        /// </summary>
        HaveInHand = 1,

        /// <summary>
        /// 待处理
        /// </summary>
        Pending = 0,

        /// <summary>
        /// 超过期限处理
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

        /// <summary>
        /// 进行中（未处理）
        /// </summary>
        进行中 = 0,

        /// <summary>
        /// 处理中
        /// </summary>
        Handling = 0,

        /// <summary>
        /// 已转办
        /// </summary>
        Transferred = 5,

        /// <summary>
        /// 已请示
        /// </summary>
        Requested = 6,

        /// <summary>
        /// 待确认
        /// </summary>
        待确认 = 0,

        /// <summary>
        /// 查看（已读未确认）
        /// </summary>
        查看 = 3,

        /// <summary>
        /// 已确认（未完成）
        /// </summary>
        已确认 = 4,
    }
}

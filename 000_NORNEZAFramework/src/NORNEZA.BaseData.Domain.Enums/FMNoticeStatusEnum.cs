namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 通知任务状态
    /// </summary>
    public enum FMNoticeStatusEnum
    {
        /// <summary>
        /// 未办理
        /// </summary>
        未办理 = 0,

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
        /// 已确认（未完成）
        /// </summary>
        已确认 = 4,

        /// <summary>
        /// 已转办
        /// </summary>
        Transferred = 5,

        /// <summary>
        /// 已请示
        /// </summary>
        Requested = 6,
    }
}

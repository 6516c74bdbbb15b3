namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 待办状态（0 为待办）
    /// </summary>
    public enum FMNoticeStatusEnum
    {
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
        /// 待办（未处理）
        /// </summary>
        Pending = 0,

        /// <summary>
        /// 已办结
        /// </summary>
        OverTask = 1,
    }
}

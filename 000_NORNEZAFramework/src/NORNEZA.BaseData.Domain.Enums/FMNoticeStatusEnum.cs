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
    }
}

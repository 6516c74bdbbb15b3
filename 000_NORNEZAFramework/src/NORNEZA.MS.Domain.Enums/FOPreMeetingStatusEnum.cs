namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 单据状态
    /// </summary>
    public enum FOPreMeetingStatusEnum
    {
        /// <summary>
        /// 草稿
        /// </summary>
        草稿 = 0,

        /// <summary>
        /// 已发布
        /// </summary>
        已发布 = 1,

        /// <summary>
        /// 待处理
        /// </summary>
        WaitProcess = 2,

        /// <summary>
        /// 审批中
        /// </summary>
        审批中 = 4,

        /// <summary>
        /// 已驳回
        /// </summary>
        已驳回 = 5,

        /// <summary>
        /// 归档
        /// </summary>
        Archive = 6,

        /// <summary>
        /// 完成
        /// </summary>
        Finish = 7,

        /// <summary>
        /// 已生效
        /// </summary>
        ENABLED = 8,

        /// <summary>
        /// 状态9
        /// </summary>
        STATUS_9 = 9,

        /// <summary>
        /// 已审批
        /// </summary>
        已审批 = 10,

        /// <summary>
        /// 状态11
        /// </summary>
        STATUS_11 = 11,
    }
}

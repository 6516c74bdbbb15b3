namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 表单状态
    /// </summary>
    public enum FOPreMeetingStatusEnum
    {
        /// <summary>
        /// 草稿
        /// </summary>
        Draft = 0,

        /// <summary>
        /// 保存
        /// </summary>
        Save = 1,

        /// <summary>
        /// 编辑中
        /// </summary>
        Edited = 2,

        /// <summary>
        /// 流转中
        /// </summary>
        Process = 3,

        /// <summary>
        /// 审批中
        /// </summary>
        APPROVEDING = 4,

        /// <summary>
        /// 待签字确认
        /// </summary>
        Approve = 5,

        /// <summary>
        /// 审核中
        /// </summary>
        AuditProcess = 6,

        /// <summary>
        /// 已完成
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
        /// 驳回
        /// </summary>
        Reject = 10,

        /// <summary>
        /// 状态11
        /// </summary>
        STATUS_11 = 11,

        /// <summary>
        /// 已驳回
        /// </summary>
        Rejected = 12,

        /// <summary>
        /// 未发布
        /// </summary>
        NotPublished = 13,

        /// <summary>
        /// 已发布
        /// </summary>
        Published = 14,

        /// <summary>
        /// 阅读完成
        /// </summary>
        ReadComplete = 15,
    }
}

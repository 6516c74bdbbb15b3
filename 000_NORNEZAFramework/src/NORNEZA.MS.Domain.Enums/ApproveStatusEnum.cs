namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 审批状态
    /// </summary>
    public enum ApproveStatusEnum
    {
        /// <summary>
        /// 审批中
        /// </summary>
        Pending = 0,

        /// <summary>
        /// 审批完成
        /// </summary>
        Done = 1,
    }
}

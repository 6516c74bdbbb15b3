namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 使用状态
    /// </summary>
    public enum UsingStatus
    {
        /// <summary>
        /// 未审批（草稿）
        /// </summary>
        NOT_APPROVED = 0,
    }
}

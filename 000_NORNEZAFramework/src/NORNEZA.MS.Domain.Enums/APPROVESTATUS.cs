namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 审批状态
    /// </summary>
    public enum APPROVESTATUS
    {
        /// <summary>
        /// 审批中
        /// </summary>
        APPROVING = 0,

        /// <summary>
        /// 审批完成
        /// </summary>
        Complete = 1,
    }
}

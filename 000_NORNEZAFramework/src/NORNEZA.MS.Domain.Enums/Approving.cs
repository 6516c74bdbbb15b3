namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 审批节点状态
    /// </summary>
    public enum Approving
    {
        /// <summary>
        /// 待审批
        /// </summary>
        Waiting = 0,

        /// <summary>
        /// 已审批
        /// </summary>
        Done = 1,
    }
}

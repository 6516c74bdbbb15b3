namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 审批状态
    /// </summary>
    public enum ApproveStatus
    {
        /// <summary>
        /// 等待审批
        /// </summary>
        等待审批 = 0,

        /// <summary>
        /// 审批完毕
        /// </summary>
        审批完毕 = 1,

        /// <summary>
        /// 驳回
        /// </summary>
        驳回 = 2,

        /// <summary>
        /// 审批已撤返
        /// </summary>
        审批已撤返 = 3,
    }
}

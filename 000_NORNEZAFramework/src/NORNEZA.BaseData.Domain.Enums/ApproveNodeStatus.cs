/*
 * Approval node states stored as integers, with 未完成 as the zero default.
 */
namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 审批节点状态
    /// </summary>
    public enum ApproveNodeStatus
    {
        未完成 = 0,
        已完成 = 1,
        驳回 = 2,
    }
}

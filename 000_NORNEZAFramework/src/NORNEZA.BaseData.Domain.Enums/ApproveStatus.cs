namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 审批单状态
    /// </summary>
    public enum ApproveStatus
    {
        等待审批 = 0,
        审批完毕 = 1,
        驳回 = 2,
        审批已撤返 = 3,
    }
}

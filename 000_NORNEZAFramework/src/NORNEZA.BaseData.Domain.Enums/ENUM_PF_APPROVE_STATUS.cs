namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 审批节点状态
    /// </summary>
    public enum ENUM_PF_APPROVE_STATUS
    {
        /// <summary>
        /// 审批中
        /// </summary>
        APPROVEZ = 0,
    }
}

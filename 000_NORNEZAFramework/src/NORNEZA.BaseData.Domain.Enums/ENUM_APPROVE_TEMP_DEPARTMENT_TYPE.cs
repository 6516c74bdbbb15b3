namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 审批节点的部门性质
    /// </summary>
    public enum ENUM_APPROVE_TEMP_DEPARTMENT_TYPE
    {
        /// <summary>
        /// 管理部门
        /// </summary>
        MANAGEMENT = 0,

        /// <summary>
        /// 服务部门
        /// </summary>
        SERVICE = 1,
    }
}

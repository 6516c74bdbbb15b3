namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 部门性质
    /// </summary>
    public enum ENUM_COMMON_DEPARTMENT_TYPE
    {
        /// <summary>
        /// 管理部门
        /// </summary>
        DEPARTMENT = 0,

        /// <summary>
        /// 服务部门
        /// </summary>
        SERVICE = 1,
    }
}

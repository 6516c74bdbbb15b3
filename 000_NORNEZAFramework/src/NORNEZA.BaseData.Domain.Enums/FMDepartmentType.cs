namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 部门层级
    /// </summary>
    public enum FMDepartmentType
    {
        /// <summary>
        /// 公司
        /// </summary>
        Company = 0,

        /// <summary>
        /// 一级（公司）
        /// </summary>
        One = 0,

        /// <summary>
        /// 部门
        /// </summary>
        Department = 1,

        /// <summary>
        /// 车间
        /// </summary>
        Workshop = 2,

        /// <summary>
        /// 班组
        /// </summary>
        Team = 3,
    }
}

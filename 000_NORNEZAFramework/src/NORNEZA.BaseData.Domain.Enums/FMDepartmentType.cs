namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 部门类型（T_FM_DEPARTMENT.DEPARTMENT_TYPE）
    /// </summary>
    public enum FMDepartmentType
    {
        /// <summary>部门</summary>
        Department = 0,
        /// <summary>车间</summary>
        Workshop = 1,
        /// <summary>班组</summary>
        Class = 2,
        /// <summary>公司</summary>
        Company = 3,
        /// <summary>子专业（班组之下）</summary>
        Subspecialty = 4,
    }
}

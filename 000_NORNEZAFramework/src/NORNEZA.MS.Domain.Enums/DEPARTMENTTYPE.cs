namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 部门类型
    /// </summary>
    public enum DEPARTMENTTYPE
    {
        /// <summary>
        /// 总公司
        /// </summary>
        Headquarters = 0,

        /// <summary>
        /// 部门
        /// </summary>
        Department = 1,

        /// <summary>
        /// 岗位（班组）
        /// </summary>
        POST = 3,
    }
}

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 组织层级
    /// </summary>
    public enum FMDepartmentType
    {
        /// <summary>
        /// 部门
        /// </summary>
        部门 = 0,
        /// <summary>
        /// 车间
        /// </summary>
        车间 = 1,
        /// <summary>
        /// 班组
        /// </summary>
        班组 = 2,
        /// <summary>
        /// 公司
        /// </summary>
        公司 = 3,

        /// <summary>子专业（班组之下）</summary>
        Subspecialty = 4,

        /// <summary>
        /// 集团
        /// </summary>
        Group = 5,

        /// <summary>
        /// 装置
        /// </summary>
        Device = 6,
    }
}

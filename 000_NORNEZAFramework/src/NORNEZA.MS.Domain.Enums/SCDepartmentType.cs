using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 部门级别
    /// </summary>
    public enum SCDepartmentType
    {
        /// <summary>
        /// 公司级
        /// </summary>
        [Description("公司级")]
        Company = 0,

        /// <summary>
        /// 部门级
        /// </summary>
        [Description("部门级")]
        Department = 1,

        /// <summary>
        /// 车间级
        /// </summary>
        [Description("车间级")]
        Workshop = 2,

        /// <summary>
        /// 班组级
        /// </summary>
        [Description("班组级")]
        Team = 3,
    }
}

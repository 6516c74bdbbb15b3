using NORNEZA.BaseData.Domain.Entities.FM;
namespace NORNEZA.BaseData.Domain.Enum.FM
{
    /// <summary>
    /// 部门类型（T_FM_DEPARTMENT.DEPARTMENT_TYPE）
    /// </summary>
    public enum T_FM_DEPARTMENT_DEPARTMENT_TYPE
    {
        /// <summary>
        /// 工段：其记录归上级部门
        /// </summary>
        工段 = 4,
    }
}

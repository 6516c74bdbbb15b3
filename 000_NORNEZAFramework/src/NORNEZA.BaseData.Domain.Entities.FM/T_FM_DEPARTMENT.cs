using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT】
    /// 部门
    /// </summary>
    public class T_FM_DEPARTMENT : MesEntityBase
    {
    }
}

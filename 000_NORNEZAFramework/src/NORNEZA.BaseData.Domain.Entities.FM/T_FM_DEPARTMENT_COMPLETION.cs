using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT_COMPLETION】
    /// </summary>
    public class T_FM_DEPARTMENT_COMPLETION : MesEntityBase
    {
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT_SCHEDULING_DETAIL】
    /// </summary>
    public class T_FM_DEPARTMENT_SCHEDULING_DETAIL : MesEntityBase
    {
    }
}

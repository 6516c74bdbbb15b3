using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT_CALENDAR_CONFIG】
    /// </summary>
    public class T_FM_DEPARTMENT_CALENDAR_CONFIG : MesEntityBase
    {
    }
}

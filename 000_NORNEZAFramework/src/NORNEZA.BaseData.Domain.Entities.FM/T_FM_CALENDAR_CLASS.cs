using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_CALENDAR_CLASS】
    /// </summary>
    public class T_FM_CALENDAR_CLASS : MesEntityBase
    {
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_FM_NOTIFICATION_TASK】
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
    }
}

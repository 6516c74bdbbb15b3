using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    public class T_FM_NOTIFICATION_TASK_TIME_SET : MesEntityBase
    {
    }
}

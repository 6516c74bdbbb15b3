using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 通知任务
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
    }
}

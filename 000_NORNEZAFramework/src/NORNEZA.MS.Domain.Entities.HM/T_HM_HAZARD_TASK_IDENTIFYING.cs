using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业前危害辨识-任务辨识
    /// </summary>
    public class T_HM_HAZARD_TASK_IDENTIFYING : MesEntityBase
    {
    }
}

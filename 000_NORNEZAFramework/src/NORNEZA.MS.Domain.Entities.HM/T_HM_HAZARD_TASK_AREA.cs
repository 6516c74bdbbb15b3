using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM任务区域
    /// </summary>
    public class T_HM_HAZARD_TASK_AREA : MesEntityBase
    {
    }
}

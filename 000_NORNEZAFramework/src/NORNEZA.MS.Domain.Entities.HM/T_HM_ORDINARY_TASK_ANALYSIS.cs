using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 一般任务分析
    /// </summary>
    public class T_HM_ORDINARY_TASK_ANALYSIS : MesEntityBase
    {
    }
}

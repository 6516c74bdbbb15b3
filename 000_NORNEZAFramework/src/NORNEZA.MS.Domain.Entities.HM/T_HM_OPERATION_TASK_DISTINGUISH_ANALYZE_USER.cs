using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER : MesEntityBase
    {
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_TASK_ANALYZE_USER
    /// </summary>
    public class T_HM_TASK_ANALYZE_USER : MesEntityBase
    {
    }
}

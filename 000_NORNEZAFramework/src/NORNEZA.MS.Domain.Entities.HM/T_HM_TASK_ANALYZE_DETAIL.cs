using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_TASK_ANALYZE_DETAIL
    /// </summary>
    public class T_HM_TASK_ANALYZE_DETAIL : MesEntityBase
    {
    }
}

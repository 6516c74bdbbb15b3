using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_TASK_ANALYZE_DETAIL_FILE
    /// </summary>
    public class T_HM_TASK_ANALYZE_DETAIL_FILE : MesEntityBase
    {
    }
}

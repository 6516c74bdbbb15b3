using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_TASK_DETAIL
    /// </summary>
    public class T_HM_RISK_TASK_DETAIL : MesEntityBase
    {
    }
}

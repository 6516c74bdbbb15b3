using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_TASK_AREA
    /// </summary>
    public class T_HM_RISK_TASK_AREA : MesEntityBase
    {
    }
}

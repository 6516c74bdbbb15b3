using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK_DEPARTMENT
    /// </summary>
    public class T_HM_EVALUATE_RISK_DEPARTMENT : MesEntityBase
    {
    }
}

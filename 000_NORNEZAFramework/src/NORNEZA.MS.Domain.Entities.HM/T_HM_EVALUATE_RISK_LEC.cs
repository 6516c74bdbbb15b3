using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK_LEC
    /// </summary>
    public class T_HM_EVALUATE_RISK_LEC : MesEntityBase
    {
    }
}

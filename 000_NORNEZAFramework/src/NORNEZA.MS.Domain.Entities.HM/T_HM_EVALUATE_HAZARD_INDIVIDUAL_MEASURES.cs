using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES : MesEntityBase
    {
    }
}

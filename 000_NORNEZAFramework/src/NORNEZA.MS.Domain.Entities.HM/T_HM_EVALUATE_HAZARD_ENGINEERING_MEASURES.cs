using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES : MesEntityBase
    {
    }
}

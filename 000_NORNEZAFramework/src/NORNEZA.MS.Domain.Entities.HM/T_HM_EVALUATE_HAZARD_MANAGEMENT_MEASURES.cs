using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_HAZARD_ID
        /// </summary>
        public Guid? EVALUATION_HAZARD_ID { get; set; }

        /// <summary>
        /// MANAGEMENT_MEASURES_ID
        /// </summary>
        public Guid? MANAGEMENT_MEASURES_ID { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_HAZARD_ID
        /// </summary>
        public Guid? EVALUATION_HAZARD_ID { get; set; }

        /// <summary>
        /// ENGINEERING_MEASURES_ID
        /// </summary>
        public Guid? ENGINEERING_MEASURES_ID { get; set; }
    }
}

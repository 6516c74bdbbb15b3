using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_RISK_ID
        /// </summary>
        public Guid? EVALUATION_RISK_ID { get; set; }

        /// <summary>
        /// MANAGEMENT_MEASURES_ID
        /// </summary>
        public Guid? MANAGEMENT_MEASURES_ID { get; set; }
    }
}

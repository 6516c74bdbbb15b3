using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK_FACILITIES
    /// </summary>
    public class T_HM_EVALUATE_RISK_FACILITIES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_RISK_ID
        /// </summary>
        public Guid? EVALUATION_RISK_ID { get; set; }

        /// <summary>
        /// FACILITIES_ID
        /// </summary>
        public Guid? FACILITIES_ID { get; set; }
    }
}

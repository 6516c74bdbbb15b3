using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY_DETAIL_RISK
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_DETAIL_RISK : MesEntityBase
    {
        /// <summary>
        /// JOBTASK_IDENTIFY_DETAIL_ID
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_DETAIL_ID { get; set; }

        /// <summary>
        /// EVALUATE_RISK_ID
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }
    }
}

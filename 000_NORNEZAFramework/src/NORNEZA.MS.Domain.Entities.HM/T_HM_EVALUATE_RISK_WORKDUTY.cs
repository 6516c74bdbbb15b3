using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK_WORKDUTY
    /// </summary>
    public class T_HM_EVALUATE_RISK_WORKDUTY : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_RISK_ID
        /// </summary>
        public Guid? EVALUATION_RISK_ID { get; set; }

        /// <summary>
        /// POST_ID
        /// </summary>
        public Guid? POST_ID { get; set; }

        /// <summary>
        /// 评估风险
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK_EQUIPMENT
    /// </summary>
    public class T_HM_EVALUATE_RISK_EQUIPMENT : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_RISK_ID
        /// </summary>
        public Guid? EVALUATION_RISK_ID { get; set; }

        /// <summary>
        /// EQUIPMENT_ID
        /// </summary>
        public Guid? EQUIPMENT_ID { get; set; }

        /// <summary>
        /// 评估风险
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }
    }
}

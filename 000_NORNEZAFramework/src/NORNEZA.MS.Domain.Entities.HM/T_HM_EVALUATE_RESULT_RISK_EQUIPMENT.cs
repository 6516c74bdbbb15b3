using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT_RISK_EQUIPMENT
    /// </summary>
    public class T_HM_EVALUATE_RESULT_RISK_EQUIPMENT : MesEntityBase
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
        /// Nav_Equipment
        /// </summary>
        public T_HM_EQUIPMENT Nav_Equipment { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 评估风险设备
    /// </summary>
    public class T_HM_EVALUATE_RISK_EQUIPMENT : MesEntityBase
    {
        /// <summary>
        /// 评估风险
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public Guid? EQUIPMENT_ID { get; set; }
    }
}

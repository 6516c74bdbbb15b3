using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 评估风险岗位
    /// </summary>
    public class T_HM_EVALUATE_RISK_WORKDUTY : MesEntityBase
    {
        /// <summary>
        /// 评估风险
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public Guid? POST_ID { get; set; }
    }
}

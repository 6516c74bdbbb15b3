using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL_ID { get; set; }

        /// <summary>
        /// 评估风险
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }

        /// <summary>
        /// 评估风险
        /// </summary>
        public T_HM_EVALUATE_RISK Nav_EvaluateRisk { get; set; }
    }
}

using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_ORDINARY_TASK_DETAIL_RISK
    /// </summary>
    public class T_HM_ORDINARY_TASK_DETAIL_RISK : MesEntityBase
    {
        /// <summary>
        /// ORDINARY_TASK_DETAIL_ID
        /// </summary>
        public Guid? ORDINARY_TASK_DETAIL_ID { get; set; }

        /// <summary>
        /// EVALUATE_RISK_ID
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }

        /// <summary>
        /// Nav_EvaluateRisk
        /// </summary>
        [ForeignKey("EVALUATE_RISK_ID")]
        public T_HM_EVALUATE_RISK Nav_EvaluateRisk { get; set; }
    }
}

using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识VIEW危害
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_DETAIL_RISK : MesEntityBase
    {
        /// <summary>
        /// LICENSE_ANALYSIS_DETAIL_ID
        /// </summary>
        public Guid? LICENSE_ANALYSIS_DETAIL_ID { get; set; }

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

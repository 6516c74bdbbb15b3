using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT_RISK_WORKDUTY
    /// </summary>
    public class T_HM_EVALUATE_RESULT_RISK_WORKDUTY : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_RISK_ID
        /// </summary>
        public Guid? EVALUATION_RISK_ID { get; set; }

        /// <summary>
        /// WORKDUTY_ID
        /// </summary>
        public Guid? WORKDUTY_ID { get; set; }

        /// <summary>
        /// Nav_Post
        /// </summary>
        [ForeignKey("WORKDUTY_ID")]
        public T_FM_USER_POST Nav_Post { get; set; }
    }
}

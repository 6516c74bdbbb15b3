using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATION_DETAIL
    /// </summary>
    public class T_HM_EVALUATION_DETAIL : MesEntityBase
    {
        /// <summary>
        /// PLAN_ID
        /// </summary>
        public Guid? PLAN_ID { get; set; }

        /// <summary>
        /// CHARGE_USER_ID
        /// </summary>
        public Guid? CHARGE_USER_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public int DEAL_STATUS { get; set; }

        /// <summary>
        /// START_TIME
        /// </summary>
        public DateTime? START_TIME { get; set; }

        /// <summary>
        /// END_TIME
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// Nav_Areas
        /// </summary>
        [ForeignKey("EVALUATION_DETAIL_ID")]
        public List<T_HM_EVALUATION_DETAIL_AREA> Nav_Areas { get; set; }

        /// <summary>
        /// Nav_Identifyings
        /// </summary>
        [ForeignKey("EVALUATION_DETAIL_ID")]
        public List<T_HM_EVALUATION_DETAIL_IDENTIFYING> Nav_Identifyings { get; set; }

        /// <summary>
        /// 评价类型
        /// </summary>
        public HMRiskTypeEnmu RISK_TYPE { get; set; }

        /// <summary>
        /// 层级（多个以下划线分隔）
        /// </summary>
        public string LEVEL { get; set; }
    }
}

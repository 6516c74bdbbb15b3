using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 【隐患上报明细】
    /// </summary>
    public class T_BS_RISK_SUBMIT_CONTENT : MesEntityBase
    {
        /// <summary>
        /// 上报通知人
        /// </summary>
        public Guid? RISK_SUBMIT_NOTICE_PERSON_ID { get; set; }

        /// <summary>
        /// 整改人
        /// </summary>
        public Guid? DEAL_USER_ID { get; set; }

        /// <summary>
        /// 验收人
        /// </summary>
        public Guid? CHECK_USER_ID { get; set; }

        /// <summary>
        /// 实际整改人
        /// </summary>
        public Guid? ACTUAL_DEAL_USER_ID { get; set; }

        /// <summary>
        /// 隐患上报
        /// </summary>
        public Guid? SUBMIT_ID { get; set; }

        /// <summary>
        /// 隐患上报
        /// </summary>
        [ForeignKey("SUBMIT_ID")]
        public T_BS_RISK_SUBMIT Nav_Submit { get; set; }

        /// <summary>
        /// 明细状态（RiskSubmitContentStatusEnum）
        /// </summary>
        public int? RiskContentState { get; set; }

        /// <summary>
        /// 隐患描述
        /// </summary>
        public string DESCREPTION { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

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
        /// 隐患所在单位
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 隐患描述（问题）
        /// </summary>
        public string DESCREPTION { get; set; }

        /// <summary>
        /// 整改期限
        /// </summary>
        public DateTime? LAST_DATE { get; set; }

        /// <summary>
        /// 整改完成时间（未整改为空）
        /// </summary>
        public DateTime? FINISH_DATE { get; set; }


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
    }
}

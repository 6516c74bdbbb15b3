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
    }
}

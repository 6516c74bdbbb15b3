using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 【隐患整改】
    /// </summary>
    public class T_BS_RISK_SUBMIT_CONTENT_DEAL : MesEntityBase
    {
        /// <summary>
        /// 隐患上报明细
        /// </summary>
        public Guid? RISK_SUBMIT_CONTENT_ID { get; set; }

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

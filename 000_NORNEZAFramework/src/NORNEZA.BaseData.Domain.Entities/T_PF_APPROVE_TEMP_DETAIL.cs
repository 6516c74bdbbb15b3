using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPROVE_TEMP_DETAIL
    /// </summary>
    public class T_PF_APPROVE_TEMP_DETAIL : MesEntityBase
    {
        /// <summary>
        /// APPROVE_TEMP_ID
        /// </summary>
        public Guid? APPROVE_TEMP_ID { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// APPROVE_ROLE_ID
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// DEFAULT_APPROVE_USER_ID
        /// </summary>
        public Guid? DEFAULT_APPROVE_USER_ID { get; set; }

        /// <summary>
        /// IS_ALLOW_UPDATE
        /// </summary>
        public bool IS_ALLOW_UPDATE { get; set; }

        /// <summary>
        /// Nav_DefaultApproveUser
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER Nav_DefaultApproveUser { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        public Guid? APPROVE_USER_ID { get; set; }
    }
}

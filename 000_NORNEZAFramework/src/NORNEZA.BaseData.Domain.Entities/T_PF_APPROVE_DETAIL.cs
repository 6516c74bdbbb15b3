using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPROVE_DETAIL
    /// </summary>
    public class T_PF_APPROVE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// APPROVE_ID
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// APPROVE_USER_ID
        /// </summary>
        public Guid? APPROVE_USER_ID { get; set; }

        /// <summary>
        /// CONTEXT
        /// </summary>
        public string CONTEXT { get; set; }

        /// <summary>
        /// NODE_APPROVE_STATUS
        /// </summary>
        public int NODE_APPROVE_STATUS { get; set; }

        /// <summary>
        /// NODE_APPROVE_TIME
        /// </summary>
        public DateTime? NODE_APPROVE_TIME { get; set; }

        /// <summary>
        /// IS_CURRENT
        /// </summary>
        public bool IS_CURRENT { get; set; }

        /// <summary>
        /// ISCANCEL
        /// </summary>
        public bool ISCANCEL { get; set; }

        /// <summary>
        /// IS_ALLOW_UPDATE
        /// </summary>
        public bool IS_ALLOW_UPDATE { get; set; }

        /// <summary>
        /// Nav_Approve
        /// </summary>
        public T_PF_APPROVE Nav_Approve { get; set; }

        /// <summary>
        /// Nav_ApproveUser
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER Nav_ApproveUser { get; set; }
    }
}

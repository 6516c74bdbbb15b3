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

        /// <summary>
        /// APPROVE_ROLE_ID
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// TEMP_COPY_USERID
        /// </summary>
        public Guid TEMP_COPY_USERID { get; set; }

        /// <summary>
        /// REMARK
        /// </summary>
        public string REMARK { get; set; }

        /// <summary>
        /// MODIFICATION_NUM
        /// </summary>
        public int MODIFICATION_NUM { get; set; }

        /// <summary>
        /// IS_VETO
        /// </summary>
        public bool IS_VETO { get; set; }

        /// <summary>
        /// IS_MUST
        /// </summary>
        public bool IS_MUST { get; set; }

        /// <summary>
        /// IS_ENFORCE
        /// </summary>
        public bool IS_ENFORCE { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// EFFECT_STATUS
        /// </summary>
        public int EFFECT_STATUS { get; set; }

        /// <summary>
        /// DATA_STATUS
        /// </summary>
        public int DATA_STATUS { get; set; }

        /// <summary>
        /// CREATE_BY_ID
        /// </summary>
        public Guid? CREATE_BY_ID { get; set; }

        /// <summary>
        /// APPROVE_USER_NAME
        /// </summary>
        public string APPROVE_USER_NAME { get; set; }

        /// <summary>
        /// APPROVE_STATUS
        /// </summary>
        public int APPROVE_STATUS { get; set; }

        /// <summary>
        /// APPROVE_ROLE_NAME
        /// </summary>
        public string APPROVE_ROLE_NAME { get; set; }

        /// <summary>
        /// APPROVE_NOTE_EXCUTE_SEQ
        /// </summary>
        public int APPROVE_NOTE_EXCUTE_SEQ { get; set; }

        /// <summary>
        /// APPROVE_DEPARTMENT_NAME
        /// </summary>
        public string APPROVE_DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// APPROVE_DEPARTMENT_ID
        /// </summary>
        public Guid? APPROVE_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// NODE_NAME
        /// </summary>
        public string NODE_NAME { get; set; }
    }
}

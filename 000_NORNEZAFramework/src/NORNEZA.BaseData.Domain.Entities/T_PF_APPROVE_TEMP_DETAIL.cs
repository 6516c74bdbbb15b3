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
        /// Nav_ApproveRole
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }

        /// <summary>
        /// DEPARTMENT_TYPE
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

        /// <summary>
        /// TEMP_COPY_USER_ID
        /// </summary>
        public Guid? TEMP_COPY_USER_ID { get; set; }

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
        /// CREATE_BY_ID
        /// </summary>
        public Guid? CREATE_BY_ID { get; set; }

        /// <summary>
        /// APPROVE_USER_TYPE
        /// </summary>
        public int APPROVE_USER_TYPE { get; set; }

        /// <summary>
        /// APPROVE_USER_ID
        /// </summary>
        public Guid? APPROVE_USER_ID { get; set; }

        /// <summary>
        /// NODE_NAME
        /// </summary>
        public string NODE_NAME { get; set; }

        /// <summary>
        /// 节点默认审批人的角色
        /// </summary>
        public Guid? DEFAULT_APPROVE_USER_ROLE_ID { get; set; }
    }
}

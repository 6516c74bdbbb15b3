using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_DETAIL】
    /// 审批明细
    /// </summary>
    public class T_PF_APPROVE_DETAIL : MesEntityBase
    {

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// NODE_APPROVE_STATUS
        /// </summary>
        public int NODE_APPROVE_STATUS { get; set; }

        /// <summary>
        /// APPROVE_USER_ID
        /// </summary>
        public Guid? APPROVE_USER_ID { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// APPROVE_DEPARTMENT_ID
        /// </summary>
        public Guid? APPROVE_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// APPROVE_DEPARTMENT_NAME
        /// </summary>
        public string APPROVE_DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// APPROVE_USER_NAME
        /// </summary>
        public string APPROVE_USER_NAME { get; set; }

        /// <summary>
        /// APPROVE_ROLE_NAME
        /// </summary>
        public string APPROVE_ROLE_NAME { get; set; }

        /// <summary>
        /// APPROVE_ROLE_ID
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// REMARK
        /// </summary>
        public string REMARK { get; set; }

        /// <summary>
        /// EFFECT_STATUS
        /// </summary>
        public int EFFECT_STATUS { get; set; }

        /// <summary>
        /// APPROVE_STATUS
        /// </summary>
        public int APPROVE_STATUS { get; set; }

        /// <summary>
        /// APPROVE_ID
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// IS_ENFORCE
        /// </summary>
        public int IS_ENFORCE { get; set; }

        /// <summary>
        /// IS_MUST
        /// </summary>
        public int IS_MUST { get; set; }

        /// <summary>
        /// IS_VETO
        /// </summary>
        public int IS_VETO { get; set; }

        /// <summary>
        /// IS_CURRENT
        /// </summary>
        public bool IS_CURRENT { get; set; }

        /// <summary>
        /// DATA_STATUS
        /// </summary>
        public int DATA_STATUS { get; set; }

        /// <summary>
        /// CREATE_BY_ID
        /// </summary>
        public Guid? CREATE_BY_ID { get; set; }

        /// <summary>
        /// NODE_NAME
        /// </summary>
        public string NODE_NAME { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// IS_ALLOW_UPDATE
        /// </summary>
        public bool IS_ALLOW_UPDATE { get; set; }

        /// <summary>
        /// APPROVE_NOTE_EXCUTE_SEQ
        /// </summary>
        public int APPROVE_NOTE_EXCUTE_SEQ { get; set; }
    }
}

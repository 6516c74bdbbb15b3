using NORNEZA.MS.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_TEMP_DETAIL】
    /// </summary>
    public class T_PF_APPROVE_TEMP_DETAIL : MesEntityBase
    {

        /// <summary>
        /// APPROVE_ROLE_ID
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// Nav_ApproveRole
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }

        /// <summary>
        /// DEPARTMENT_TYPE
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

        /// <summary>
        /// NODE_NAME
        /// </summary>
        public string NODE_NAME { get; set; }

        /// <summary>
        /// APPROVE_TEMP_ID
        /// </summary>
        public Guid? APPROVE_TEMP_ID { get; set; }

        /// <summary>
        /// DEFAULT_APPROVE_USER_ROLE_ID
        /// </summary>
        public Guid? DEFAULT_APPROVE_USER_ROLE_ID { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// IS_ALLOW_UPDATE
        /// </summary>
        public bool IS_ALLOW_UPDATE { get; set; }

        /// <summary>
        /// TEMP_COPY_USER_ID
        /// </summary>
        public Guid? TEMP_COPY_USER_ID { get; set; }

        /// <summary>
        /// DEFAULT_APPROVE_USER_ID
        /// </summary>
        public Guid? DEFAULT_APPROVE_USER_ID { get; set; }
    }
}

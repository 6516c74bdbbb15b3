using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// APPROVE_ROLE_ID
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// Nav_Department
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }

        /// <summary>
        /// Nav_ApproveRole
        /// </summary>
        [ForeignKey("APPROVE_ROLE_ID")]
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }

        /// <summary>
        /// Nav_UserSignFiles
        /// </summary>
        [ForeignKey("USER_ID")]
        public List<T_FM_USER_SIGN_FILE> Nav_UserSignFiles { get; set; }
    }
}

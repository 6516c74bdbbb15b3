using NORNEZA.MS.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【用户】
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// 密码（MD5）
        /// </summary>
        public string PASSWORD { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_ApproveRole
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }

        /// <summary>
        /// Nav_Department
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_Person
        /// </summary>
        public T_FM_PERSON Nav_Person { get; set; }

        /// <summary>
        /// PERSON_ID
        /// </summary>
        public Guid? PERSON_ID { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}

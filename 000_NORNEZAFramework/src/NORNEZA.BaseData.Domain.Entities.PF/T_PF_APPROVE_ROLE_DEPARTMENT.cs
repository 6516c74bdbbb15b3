using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_APPROVE_ROLE_DEPARTMENT
    /// </summary>
    public class T_PF_APPROVE_ROLE_DEPARTMENT : MesEntityBase
    {
        /// <summary>
        /// APPROVAL_ROLE_ID
        /// </summary>
        public Guid? APPROVAL_ROLE_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_Department
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.FM.T_FM_DEPARTMENT Nav_Department { get; set; }
    }
}

/*
 * Link row naming a user as a department's safety officer, gathered into the department's
 * Nav_SafeUser list by DEPARTMENT_ID.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【部门安全员】
    /// </summary>
    public class T_FM_DEPARTMENT_SAFEUSER : MesEntityBase
    {
        public Guid? DEPARTMENT_ID { get; set; }

        public T_FM_USER Nav_User { get; set; }

        public Guid? USER_ID { get; set; }
    }
}

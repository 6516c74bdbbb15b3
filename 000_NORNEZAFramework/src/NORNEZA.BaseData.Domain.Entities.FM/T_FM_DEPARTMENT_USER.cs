/*
 * Link row placing a user in a department, gathered into the department's Nav_DepartmentUser list
 * through DEPARTMENT_ID.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_USER】
    /// </summary>
    public class T_FM_DEPARTMENT_USER : MesEntityBase
    {
        public Guid? DEPARTMENT_ID { get; set; }

        public T_FM_USER Nav_User { get; set; }

        public Guid? USER_ID { get; set; }
    }
}

/*
 * Link row pairing a role with a department; both key columns are non-nullable.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_DEPARTMENT】
    /// </summary>
    public class T_FM_ROLE_DEPARTMENT : MesEntityBase
    {
        public Guid DEPARTMENT_ID { get; set; }

        public Guid ROLE_ID { get; set; }
    }
}

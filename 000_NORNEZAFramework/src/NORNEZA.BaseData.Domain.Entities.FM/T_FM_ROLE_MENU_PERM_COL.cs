/*
 * Grant of one table column on one menu to one role, held as a child of a menu permission row.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_MENU_PERM_COL】
    /// </summary>
    public class T_FM_ROLE_MENU_PERM_COL : MesEntityBase
    {
        /// <summary>
        /// Nav_Column resolves this column.
        /// </summary>
        public Guid COLUMN_ID { get; set; }

        public Guid MENU_ID { get; set; }

        public Guid ROLE_ID { get; set; }

        /// <summary>
        /// Nullable parent key that T_FM_ROLE_MENU_PERM.Nav_PermissionColumns matches.
        /// </summary>
        public Guid? ROLE_MENU_PERMISSION_ID { get; set; }

        /// <summary>
        /// 表格列
        /// </summary>
        public T_PF_COLUMN Nav_Column { get; set; }
    }
}

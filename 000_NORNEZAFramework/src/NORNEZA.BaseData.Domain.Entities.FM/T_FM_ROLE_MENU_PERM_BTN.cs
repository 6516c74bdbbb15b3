/*
 * Grant of one button on one menu to one role, stored under a menu permission row.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_MENU_PERM_BTN】
    /// </summary>
    public class T_FM_ROLE_MENU_PERM_BTN : MesEntityBase
    {
        /// <summary>
        /// Nav_Btn resolves this button.
        /// </summary>
        public Guid BTN_ID { get; set; }

        public Guid MENU_ID { get; set; }

        public Guid ROLE_ID { get; set; }

        /// <summary>
        /// Nullable parent key that T_FM_ROLE_MENU_PERM.Nav_PermissionBtns matches.
        /// </summary>
        public Guid? ROLE_MENU_PERMISSION_ID { get; set; }

        /// <summary>
        /// 按钮
        /// </summary>
        public T_PF_BTN Nav_Btn { get; set; }
    }
}

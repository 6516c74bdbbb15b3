/*
 * Wraps a role-menu permission button entity with its shown title and whether it is checked.
 */
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 权限表单按钮
    /// </summary>
    public class RolePermissionFormBtnModel
    {
        public string Title { get; set; }

        public bool IsCheck { get; set; }

        public T_FM_ROLE_MENU_PERM_BTN Btn { get; set; }
    }
}

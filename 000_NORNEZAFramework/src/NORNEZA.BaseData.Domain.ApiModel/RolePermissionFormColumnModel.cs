/*
 * Wraps a role-menu permission column entity with its shown title and whether it is checked.
 */
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 权限表单列
    /// </summary>
    public class RolePermissionFormColumnModel
    {
        public string Title { get; set; }

        public bool IsCheck { get; set; }

        public T_FM_ROLE_MENU_PERM_COL Column { get; set; }
    }
}

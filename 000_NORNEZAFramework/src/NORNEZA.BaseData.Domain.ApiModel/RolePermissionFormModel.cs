/*
 * One form in the permission editor: its ID, title, code and check state, the role-menu permission
 * entity, and wrappers for its columns and buttons.
 */
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 权限表单
    /// </summary>
    public class RolePermissionFormModel
    {
        public Guid ID { get; set; }

        public string Title { get; set; }

        public string Code { get; set; }

        public bool IsCheck { get; set; }

        public T_FM_ROLE_MENU_PERM Permission { get; set; }

        /// <summary>
        /// Both wrapper lists start empty, not null.
        /// </summary>
        public List<RolePermissionFormColumnModel> Nav_Columns { get; set; } = new List<RolePermissionFormColumnModel>();

        public List<RolePermissionFormBtnModel> Nav_Btns { get; set; } = new List<RolePermissionFormBtnModel>();
    }
}

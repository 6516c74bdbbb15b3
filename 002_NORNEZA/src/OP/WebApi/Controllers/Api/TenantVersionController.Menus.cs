/*
 * Reads menus for version and permission screens and flattens a menu tree into checkbox items.
 * Each query builds a BaseFilter with IgnoreOrgRule set to true.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.IServices.API;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户版本接口：版本与机构的菜单
    /// </summary>
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {
        /// <summary>
        /// 权限树中的一项：菜单 ID 与是否勾选
        /// </summary>
        public class PermissionForm
        {
            public string CODE { get; set; }

            public bool IS_CHECK { get; set; }
        }

        /// <summary>
        /// 版本的功能菜单（T_OP_VERSION_MENU 所指的菜单），按序号
        /// </summary>
        public List<T_PF_MENU> GetStatusMenus(Guid versionId)
        {
            var filter = new BaseFilter { IgnoreOrgRule = true };
            // Two steps: the version's menu links give menu IDs, then those menus are fetched by
            // ID; a version with no links gives an empty list.
            var menuIds = GetEntities<T_OP_VERSION_MENU>(x => x.OP_VERSION_ID == versionId, filter).Select(x => x.MENU_ID).ToList();
            return GetEntities<T_PF_MENU>(x => menuIds.Contains(x.ID), filter).OrderBy(x => x.NUM).ToList();
        }

        /// <summary>
        /// 授权用的菜单：orgId 的与各租户机构的，按序号
        /// </summary>
        public List<T_PF_MENU> GetMenusForRight(Guid orgId)
        {
            // The organization service is resolved through ServiceLocator at call time, and orgId
            // is appended to the tenant IDs so its own menus are included.
            var orgIds = ServiceLocator.Instance.GetService<IOrganizationServiceContract>().GetTenants().Select(x => (Guid?)x.ID).ToList();
            orgIds.Add(orgId);
            return GetEntities<T_PF_MENU>(x => orgIds.Contains(x.ORG_ID), new BaseFilter { IgnoreOrgRule = true }).OrderBy(x => x.NUM).ToList();
        }

        /// <summary>
        /// 权限树的全部节点（含根），先根后子
        /// </summary>
        public List<PermissionForm> GetTreeAllPermissionForms(TreeNode<T_PF_MENU> tree)
        {
            // Pre-order: a root R with children A (holding A1) and B yields R, A, A1, B; CODE is
            // the menu ID as text.
            var forms = new List<PermissionForm> { new PermissionForm { CODE = tree.Node.ID.ToString(), IS_CHECK = tree.Node.IS_CHECK } };
            foreach (var child in tree.Children)
                forms.AddRange(GetTreeAllPermissionForms(child));
            return forms;
        }
    }
}

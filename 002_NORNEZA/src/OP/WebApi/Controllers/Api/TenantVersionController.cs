/*
 * Maintains the menu permissions of a tenant version over HTTP. Update renames a version and
 * compares its stored T_OP_VERSION_MENU rows with the checked nodes of the posted tree. It removes
 * and adds rows to match, then bulk-copies the affected rows to the tenant database.
 * GetTreePermissionForms builds the permission tree for a version: AddChildren flattens each menu
 * tree into FormInfo items flagged from the version's rows, and SelectCheck collects the checked
 * keys. updateChildren and updateMenu walk an organization tree, extending a menu-ID map down to
 * copied menus and gathering menus refreshed from their mapped source.
 */
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.API;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using ThrowArgumentException = NORNEZA.Utility.ThrowArgumentException;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// OP机构版本
    /// </summary>
    [Route("api/OP/TenantVersion")]
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {
        /// <summary>
        /// 保存机构版本
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_VERSION version)
        {
            return SafeExecute(() =>
            {
                var user = Context.LoginUser;
                var ip = Context.LoginIP;
                var sqlService = ServiceLocator.Instance.GetService<ISqlServiceContract>();
                // The connection string comes from the login user's TENANT_ID, not from the
                // version, and is used only by the bulk copies at the end.
                var connectionString = sqlService.GetConnectionStringByOrgId(user.TENANT_ID);

                // 更新版本表【T_OP_VERSION】
                var versionService = ServiceLocator.Instance.GetService<ITenantVersionServiceContract>();
                // A missing version throws on the next line, before anything is written.
                var pf_version = GetEntities<T_OP_VERSION>(x => x.ID == version.ID).FirstOrDefault();
                ThrowArgumentException.CheckIfNull(pf_version, "未查询到对应的版本！");
                // Only NAME is taken from the posted body; the other posted fields of the version
                // are not copied.
                pf_version.NAME = version.NAME;
                versionService.ModifyEntity(pf_version, new List<string> { "MTS" });

                // 机构版本菜单权限
                var versionMenuService = ServiceLocator.Instance.GetService<IVersionMenuServiceContract>();
                // This snapshot is taken before any removal or addition, so versionMeunIds stays
                // the pre-save list that later filters out menus the version already held.
                var versionMenus = versionMenuService.GetEntities<T_OP_VERSION_MENU>(x => x.OP_VERSION_ID == version.ID);
                // 机构版本菜单权限ID
                var versionMeunIds = versionMenus.Select(x => x.MENU_ID).ToList();
                // 菜单逻辑组织ID
                ThrowArgumentException.CheckIfNullOrEmpty(version.TREENODE, "请传入版本节点信息！");
                // First throws if no posted node has the version's ID. forms is the first posted
                // node with that node's ORG_ID, which may be the version node itself.
                var ORGID = version.TREENODE.Where(x => x.Node.ID == version.ID).First().Node.ORG_ID;
                var forms = version.TREENODE.Where(x => x.Node.ORG_ID == ORGID).First();
                
                //1、建立机构企业通栏菜单权限等于版本-如果库存在且版本对应菜单中没有则添加/不存在且版本对应菜单中有则移除
                // 建立机构企业通栏菜单权限等于版本，两次对比，过滤菜单并排序
                // 该菜单权限对象对应明细菜单
                var formMenuService = ServiceLocator.Instance.GetService<IMenuServiceContract>();
                // Rows can only be added for menus in this set: active menus of ORGID whose APP_ID
                // is in AppTypes.
                var allMenu = formMenuService.GetEntities<T_PF_MENU>(x => x.ORG_ID == ORGID && x.IS_ACTIVE && formMenuService.AppTypes.Contains(x.APP_ID)).ToList();
                // 节点级菜单主键
                var menuIds = GetTreeAllPermissionForms(forms).Where(x => x.IS_CHECK).ToList().Select(x => Guid.Parse(x.CODE)).ToList();
                //2、初始化机构菜单权限:将无权限项目的菜单权限从所在机构的菜单权限中删除
                //将版本中有而自己机构没有的菜单权限删除
                var removeIds = versionMeunIds.Except(menuIds).ToList();
                // Example: stored menus {A,B,C} and checked {B,C,D} give removeIds {A}, so only
                // the row for A is removed here.
                var removemenus = versionMenuService.GetEntities<T_OP_VERSION_MENU>(x => x.OP_VERSION_ID == version.ID && removeIds.Contains(x.MENU_ID));
                versionMenuService.RemoveEntities<T_OP_VERSION_MENU>(removemenus);
                
                //3、初始化机构菜单权限:将无权限项目的菜单权限从其他机构的菜单权限中删除(除了平台管理和KPI仪表盘的菜单)
                var otherRemoveMenus = allMenu.Where(x => x.SRC_ID != null && removeIds.Contains((Guid)x.SRC_ID)).ToList();
                // These are menus whose SRC_ID is a removed ID, so removing A also drops the
                // version's rows for menus copied from A.
                var otherRemoveIds = otherRemoveMenus.Select(x => x.ID).ToList();
                // The version's rows for the menus copied (SRC_ID) from the removed ones.
                var other = versionMenus.Where(x => otherRemoveIds.Contains((Guid)x.MENU_ID)).ToList();
                versionMenuService.RemoveEntities<T_OP_VERSION_MENU>(other);

                // A checked ID adds rows only when it matches a direct child of forms. The rows
                // cover that child and its grandchildren (children of its children), not its
                // direct children, and skip IDs the version held before. Example: checked M with
                // child G and grandchild H adds M and H.
                foreach (var id in menuIds)
                {
                    var menu = forms.Children.Where(x => x.Node.ID == id).FirstOrDefault();
                    if (menu != null)
                    {
                        var children = menu.Children.SelectMany(x => x.Children).Select(x => x.Node.ID).ToList();
                        // Only IDs that exist among the active menus loaded above, and that the
                        // version did not hold before this save, become version menus.
                        var add_Menorg = allMenu.Where(org => (org.ID == menu.Node.ID
                                                                || children.Contains(org.ID)) && !versionMeunIds.Contains(org.ID)
                                                              ).ToList().Select(org => new T_OP_VERSION_MENU() {OP_VERSION_ID = version.ID, MENU_ID = org.ID}).ToList();
                        versionMenuService.AddEntities<T_OP_VERSION_MENU>(add_Menorg);
                    }
                }

                // The removed rows (marked deleted) and then the version's menus as they now stand
                // are copied to the tenant database resolved from the login user's TENANT_ID.
                sqlService.BlukCopy(connectionString, removemenus);
                sqlService.BlukCopy(connectionString, other);

                // The rows are re-queried here so the copy includes the rows just added and
                // excludes the removed ones.
                sqlService.BlukCopy(connectionString, versionMenuService.GetEntities<T_OP_VERSION_MENU>(x => x.OP_VERSION_ID == version.ID));
                return true;
            }, 0);
        }

        /// <summary>
        /// Recurses through the organization tree below orgs. For each child organization it finds
        /// menus copied from a key in CheckMenuKeys, maps each copy to the same target as its
        /// source, and refreshes matching menus through updateMenu.
        /// </summary>
        public void updateChildren(TreeNode<T_FM_ORGANIZATION> orgs, List<T_PF_MENU> saveMenus, List<Guid> CheckMenuKeys, Dictionary<Guid, Guid> dicOptMenu)
        {
            if (orgs.Children.Count > 0)
            {
                foreach (var org in orgs.Children)
                {
                    //设置权限第一步：将同类型菜单，子机构权限菜单给总机构
                    #region
                    var CheckKeys = new List<Guid>();
                    // The same query runs twice: childmenus feeds the map and childList feeds
                    // CheckKeys.
                    var childmenus = GetEntities<T_PF_MENU>(x => x.ORG_ID == org.Node.ID && CheckMenuKeys.Contains((Guid)x.SRC_ID), new BaseFilter()).ToList();
                    var childList = GetEntities<T_PF_MENU>(x => x.ORG_ID == org.Node.ID && CheckMenuKeys.Contains((Guid)x.SRC_ID), new BaseFilter());
                    foreach (var child in childList)
                    {
                        CheckKeys.Add((Guid)child.SRC_ID);
                    }
                    foreach (var item in childmenus)
                    {
                        // Add throws on a duplicate key, and the indexer throws if the source ID
                        // was not mapped at an earlier level, so a source must be mapped before
                        // its copies.
                        dicOptMenu.Add(item.ID, dicOptMenu[(Guid)item.SRC_ID]);
                    }
                    if (CheckKeys != null && CheckKeys.Any())
                    {
                        updateMenu(org, saveMenus, CheckKeys, dicOptMenu);
                    }
                    // The recursion passes this organization's SRC_ID values, not the IDs of its
                    // own menus, as the keys for the next level.
                    updateChildren(org, saveMenus, CheckKeys, dicOptMenu);
                    #endregion
                }
            }
        }

        /// <summary>
        /// For each key that is the ID of one of this organization's menus, copies name, form
        /// parameters, acronym, form ID and icon from the menu the key maps to in dicOptMenu.
        /// </summary>
        public void updateMenu(TreeNode<T_FM_ORGANIZATION> orgs, List<T_PF_MENU> saveMenus, List<Guid> CheckMenuKeys, Dictionary<Guid, Guid> dicOptMenu)
        {
            var menus = GetEntities<T_PF_MENU>(x => x.ORG_ID == orgs.Node.ID, new BaseFilter());
            var menuIDs = menus.Select(x => x.ID);
            foreach (var CheckKey in CheckMenuKeys)
            {
                if (menuIDs.Contains(CheckKey))
                {
                    var menu = menus.FirstOrDefault(x => x.ID == CheckKey);
                    // The indexer throws if CheckKey has no entry in dicOptMenu.
                    var parentMenu = GetEntities<T_PF_MENU>(x => x.ID == dicOptMenu[CheckKey], new BaseFilter()).FirstOrDefault();
                    menu.NAME = parentMenu.NAME;
                    menu.MENU_FORM_PARAMS = parentMenu.MENU_FORM_PARAMS;
                    menu.NAME_ACRONYM = parentMenu.NAME_ACRONYM;
                    menu.MENU_FORM_ID = parentMenu.MENU_FORM_ID;
                    menu.ICON = parentMenu.ICON;
                    // The updated menus are only collected in saveMenus; nothing is saved here.
                    saveMenus.Add(menu);
                }
            }
        }

        /// <summary>
        /// 获取权限菜单
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetTreePermissionForms")]
        public JsonActionResult<RolePermissionResul> GetTreePermissionForms([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns the menu tree of the requested organization and of the other tenants,
            // flagged with the permissions of one version.
            return SafeExecute(() =>
            {
                var adminmenus = Context.GetMenus().Where(x => x.IS_ACTIVE);
                var treeModel = new RolePermissionResul();
                // The same GUID serves as the key into the menus grouped by ORG_ID and as the
                // version ID queried below.
                var orgId =Guid.Parse(pageFilter.QueryParam.ToString());
                var organizationService = ServiceLocator.Instance.GetService<IOrganizationServiceContract>();
                var organizations = organizationService.GetTenants().ToList();
                var mainOrgId = organizationService.GetMainTenant().ToList().FirstOrDefault().ID;
                // 机构下所有菜单
                var allMenu = GetMenusForRight(orgId);
                // 机构菜单按机构分组
                var allChilds = allMenu.GroupBy(x => x.ORG_ID).ToDictionary(g => g.Key, g => g.Select(sg => sg));

                // 获取登录机构菜单
                var forms = TreeBuilder<T_PF_MENU>.ToGenericTree(allChilds[orgId], true);
                // The root node is the requesting organization's menu root; its children are
                // filled in below.
                treeModel.rootNodes.Add(new RolePermissionTreeModel() { key = forms.Node.ID.ToString(), title = forms.Node.NAME, children = new List<RolePermissionTreeModel>() });
                // 权限菜单
                var version = GetEntities<T_OP_VERSION>(x => x.ID == orgId).FirstOrDefault();
                // A version that is not found makes version.ID throw.
                var permissionMenu = GetEntities<T_OP_VERSION_MENU>(x => x.OP_VERSION_ID == version.ID).ToList();
              
                    var rightForms = new List<FormInfo>();
                    foreach (var rightChild in forms.Children)
                    {
                        AddChildren(rightChild, permissionMenu, rightForms);
                    }
                    // The root's children are replaced with the children of the first root node
                    // that GetRolePermissionTree builds from the flattened items.
                    treeModel.rootNodes[0].children = RolePermissionTreeModel.GetRolePermissionTree(rightForms)[0].children;
                // 登录机构菜单与子机构菜单取并集
                foreach (var org in organizations)
                {
                    // Tenants that have no menus in allMenu are skipped.
                    if (!allChilds.ContainsKey(org.ID)) continue;
                    var Switchmenu = allChilds[org.ID];
                    var tree = TreeBuilder<T_PF_MENU>.ToGenericTree(Switchmenu, true);
                    // Tenants whose menu root is the requesting root are skipped so its subtree is
                    // not added twice.
                    if (tree.Node.ID.ToString() != treeModel.rootNodes[0].key)
                    {
                        var switchmenus = new List<RolePermissionTreeModel>();
                        switchmenus.Add(new RolePermissionTreeModel() { key = tree.Node.ID.ToString(), title = tree.Node.NAME, children = new List<RolePermissionTreeModel>() });
                        var switchForms = new List<FormInfo>();
                        foreach (var switchChild in tree.Children)
                        {
                            AddChildren(switchChild, permissionMenu, switchForms);
                        }
                        switchmenus[0].children = RolePermissionTreeModel.GetRolePermissionTree(switchForms)[0].children;
                        // Other tenants' subtrees are appended under the same root and flagged
                        // against the same version rows.
                        treeModel.rootNodes[0].children.AddRange(switchmenus[0].children);
                    }
                }
                // 取子菜单权限
                var checkLastKeys = new List<string>();
                var checks = new List<string>();
                // SelectCheck collects the keys of the checked nodes, walking each subtree under
                // the root.
                foreach (var child in treeModel.rootNodes[0].children)
                {
                    SelectCheck(child, checks, checkLastKeys);
                }
                treeModel.RelationshipId = "";
                treeModel.LastCheckKeys = checkLastKeys;
                treeModel.CheckKeys = checks;
                return treeModel;
            });
        }
        /// <summary>
        /// Depth-first, adds one FormInfo per node with ParentCode set to the node's PARENT_ID.
        /// IsCheck is true when some version row has the node's ID as MENU_ID, and false when
        /// permissionMenu is null.
        /// </summary>
        public void AddChildren(TreeNode<T_PF_MENU> treeNode, IEnumerable<T_OP_VERSION_MENU> permissionMenu, List<FormInfo> formInfos)
        {
            bool IsCheck = false;
            // Only non-leaf nodes recurse, so children under a node flagged IS_LEAF are not
            // listed.
            if (!treeNode.Node.IS_LEAF)
            {
                IsCheck = permissionMenu != null && permissionMenu.Any(x => x.MENU_ID == treeNode.Node.ID);
                formInfos.Add(new FormInfo()
                {
                    Code = treeNode.Node.ID.ToString(),
                    Title = treeNode.Node.NAME,
                    ParentCode = treeNode.Node.PARENT_ID.ToString(),
                    IsCheck = IsCheck
                });
                foreach (var child in treeNode.Children)
                {
                    AddChildren(child, permissionMenu, formInfos);
                }
            }
            else
            {
                IsCheck = permissionMenu != null && permissionMenu.Any(x => x.MENU_ID == treeNode.Node.ID);
                formInfos.Add(new FormInfo()
                {
                    Code = treeNode.Node.ID.ToString(),
                    Title = treeNode.Node.NAME,
                    ParentCode = treeNode.Node.PARENT_ID.ToString(),
                    IsCheck = IsCheck
                });
            }
        }

        /// <summary>
        /// Walks the tree in preorder. It adds every checked key to checks, and a checked key with
        /// no children also to checkLastKey. Example: checked parent P with children C1 (checked)
        /// and C2 gives checks [P, C1] and checkLastKey [C1].
        /// </summary>
        public void SelectCheck(RolePermissionTreeModel RolePermissions, List<string> checks, List<string> checkLastKey)
        {
            if (RolePermissions.IsCheck)
            {
                checks.Add(RolePermissions.key);
            }
            if (RolePermissions.children.Count == 0 && RolePermissions.IsCheck)
            {
                checkLastKey.Add(RolePermissions.key);
            }
            if (RolePermissions.children.Count > 0)
            {
                foreach (var child in RolePermissions.children)
                {
                    SelectCheck(child, checks, checkLastKey);
                }
            }
        }
    }
}

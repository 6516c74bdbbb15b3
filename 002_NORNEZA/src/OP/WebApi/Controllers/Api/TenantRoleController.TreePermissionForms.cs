/*
 * Returns a role's menu permissions as a flat list of form rows, one per tenant menu, each marked
 * as checked or not. GetTreePermissionForms loads the role's menu rows and the tenant's menus,
 * drops the two design menu codes from both, builds a menu forest and hands each root to
 * AddChildren. AddChildren writes rows depth-first, each parent before its children, into one
 * shared list. SelectCheck walks a posted permission tree and collects checked keys.
 */
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using IAuthService = NORNEZA.BaseData.Services.IService.OP.ITenantAuthService;
using IdentityModel;
using Microsoft.Extensions.Options;
using Microsoft.EntityFrameworkCore.Internal;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enum;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
        [HttpPost]
        [Route("GetTreePermissionForms")]
        public JsonActionResult<RolePermissionResul> GetTreePermissionForms([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                RolePermissionResul result = new RolePermissionResul();
                var formInfos = new List<FormInfo>();
                // Role menu rows are chosen by the filter's SearchValue; only their MENU_ID values
                // are used later, to set IsCheck.
                var permissionMenu = _serMenu.GetCheckRoleMenus(pageFilter.SearchValue);

                permissionMenu = permissionMenu.Where(i => i.CODE != "MenuDesign" && i.CODE != "DesignPage").ToList();

                // Roots of the forest are menus with no PARENT_ID; every other menu hangs under
                // the menu its PARENT_ID names.
                var tenantMend2 = _serTenantAuth.GetSubMenus<T_PF_MENU>(this.TenantId);
                tenantMend2 = tenantMend2.Where(i => i.CODE != "MenuDesign" && i.CODE != "DesignPage").ToList();
                //构造树形数据源
                var treeTestDataModel = GetEntityTrees(tenantMend2, o => !o.PARENT_ID.HasValue, o => o.PARENT_ID);
                foreach (var entity in treeTestDataModel)
                {
                    // AddChildren is never called for this root, so its whole subtree is left out
                    // of the result.
                    if (entity.Node.NAME == "租户管理端菜单")
                    {
                        continue;
                    }
                    AddChildren(entity, permissionMenu, formInfos);
                }

                result.rowList = formInfos;
                return result;
            });
        }


        public void AddChildren(TreeNode<T_PF_MENU> treeNode, IEnumerable<T_OP_ROLE_MENU> permissionMenu, List<FormInfo> formInfos)
        {

            var isS = false;
            // A non-leaf adds its own row and then recurses. A node flagged IS_LEAF adds only its
            // own row, so any children under it are never output.
            if (!treeNode.Node.IS_LEAF)
            {
                // A null role list, or one with no row for this menu ID, gives false.
                isS = permissionMenu != null && permissionMenu.Any(x => x.MENU_ID == treeNode.Node.ID);
                // For a root, PARENT_ID is null and the nullable's ToString gives an empty
                // ParentCode.
                formInfos.Add(new FormInfo()
                {
                    Code = treeNode.Node.ID.ToString(),
                    Title = treeNode.Node.NAME,
                    ParentCode = treeNode.Node.PARENT_ID.ToString(),
                    IsCheck = isS,
                    
                });
                foreach (var children in treeNode.Children)
                {
                    AddChildren(children, permissionMenu, formInfos);
                }
            }
            else
            {


                isS = permissionMenu != null && permissionMenu.Any(x => x.MENU_ID == treeNode.Node.ID);

                formInfos.Add(
                    new FormInfo()
                    {
                        Code = treeNode.Node.ID.ToString(),
                        Title = treeNode.Node.NAME,
                        ParentCode = treeNode.Node.PARENT_ID.ToString(),
                        IsCheck = isS,
                    });

            }
        }


        /// <summary>
        /// Adds each checked key to checks, and checked keys of childless nodes to checkLastKey as
        /// well. Children are visited even under an unchecked parent, so an unchecked parent with
        /// one checked leaf child adds only the child's key to both lists.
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
                    foreach (var item in RolePermissions.children)
                    {
                        SelectCheck(item, checks, checkLastKey);

                    }

                }
            
        }

    }
}

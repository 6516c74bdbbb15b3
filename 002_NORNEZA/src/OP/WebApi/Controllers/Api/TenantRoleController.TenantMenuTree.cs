/*
 * Builds the menu permission tree for one tenant's role screen. It finds the tenant record and its
 * database connection, reads enabled menus from that tenant's own database, and attaches the
 * role-menu rows selected by Keyword through AddChildren. GetRolePermissionTree reshapes the
 * result, and SelectCheck walks the finished tree to fill the checked-key lists returned with it.
 */
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using Autofac.Features.AttributeFilters;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户角色
    /// </summary>
    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
        #region 租户用户角色菜单

        /// <summary>
        /// 租户角色菜单权限
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        public RolePermissionResul TenantMenuTreeJson(KeywordPageFilter pageFilter)
        {

            List<RolePermissionTreeModel> list = new List<RolePermissionTreeModel>();
            List<TreeNode<T_PF_MENU>> treeNodes = null;
            // IgnoreOrgRule lets the tenant, connection and role-menu lookups find rows whatever
            // the caller's organization is, and this one filter is reused for all three.
            BaseFilter baseFilter = new BaseFilter { IgnoreOrgRule = true };
            // Parameter6 carries the tenant ID, and new Guid throws FormatException if it is not a
            // GUID string.
            T_OP_TENANT tenant = GetEntities<T_OP_TENANT>(x => x.ID == new Guid(pageFilter.Parameter6), baseFilter)
                .FirstOrDefault(); //租户
            T_OP_TENANT_DB_CONN? dbConn = GetEntities<T_OP_TENANT_DB_CONN>(x => x.ID == tenant.DB_CONN_ID, baseFilter)
                .FirstOrDefault(); //租户数据库
            if (dbConn != null && !string.IsNullOrEmpty(dbConn.DB_CONN))
            {
                string connectString = dbConn.DB_CONN;
                // The menu query runs against the tenant's own database, and the context is
                // disposed before the nodes are used, so ToList must materialize the tree inside
                // this block.
                using (MigrationContext context = new MigrationContext(connectString))
                {
                    BaseFilter baseFilter2 = new BaseFilter
                    {
                        IgnoreOrgRule = true,
                        Level = -1,
                        IsParentData = true
                    };
                    List<T_PF_MENU> resultDatas = new List<T_PF_MENU>();
                    treeNodes = context.GetTreeOrderEntities<T_PF_MENU>(x => x.ENABLE_STATUS == 0 &&
                                                                             x.PLATFORM_CATEGORY == 0 &&
                                                                             x.ORG_ID == new Guid(pageFilter.Parameter6),
                        baseFilter2, null, out resultDatas).ToList();

                }

            }

            // Without a usable connection string no tree is read, so an empty result with empty
            // key lists is returned.
            if (treeNodes == null)
            {
                return new RolePermissionResul
                {
                    checks = new List<string>(),
                    checkLastKey = new List<string>(),
                    rolePermissionTreeModels = list
                };
            }

            // Disabled nodes are pruned at the root level and among their direct children before
            // permissions are attached.
            treeNodes.RemoveAll(i => i.Node?.ENABLE_STATUS == 1);
            treeNodes.ForEach(i => { i.Children?.RemoveAll(x => x.Node?.ENABLE_STATUS == 1); });
            treeNodes.SelectMany(i => i.Children).ToList().RemoveAll(x => x.Node?.ENABLE_STATUS == 1);

            // Keyword, not Parameter6, selects the role-menu rows; when it is empty, roleMenus
            // stays null and AddChildren receives null.
            var tenantId = pageFilter.Keyword;

            List<T_OP_ROLE_MENU>? roleMenus = null;
            if (!string.IsNullOrEmpty(tenantId))
            {
                roleMenus = GetEntities<T_OP_ROLE_MENU>(x => x.TENANT_ID == new Guid(tenantId), baseFilter)
                    .ToList();
            }

            List<FormInfo> formInfos = new List<FormInfo>();
            List<string> checks = new List<string>();
            List<string> checkLastKey = new List<string>();
            foreach (TreeNode<T_PF_MENU> node in treeNodes)
            {
                AddChildren(node, roleMenus, formInfos);
            }

            list = RolePermissionTreeModel.GetRolePermissionTree(formInfos);
            // Only the children of the first root from GetRolePermissionTree are kept, so that
            // root is left out of the result.
            list = list[0].children;
            foreach (var treeModel in list)
            {
                SelectCheck(treeModel, checks, checkLastKey);
            }

            var rolePermission = new RolePermissionResul
            {
                checks = checks,
                checkLastKey = checkLastKey,
                rolePermissionTreeModels = list
            };
            return rolePermission;


        }

        #endregion

    }
}

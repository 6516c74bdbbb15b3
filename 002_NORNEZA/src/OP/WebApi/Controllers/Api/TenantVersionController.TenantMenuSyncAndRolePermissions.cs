/*
 * Two version endpoints work together. TenantMenuSync rebinds a version to a list of tenants
 * inside one transaction: it flags the old binding rows as deleted, removes module data for
 * tenants that were left out, and adds fresh rows and menu data for the selected ones.
 * GetRolePermissionKeyword returns the data used to draw that screen. It reads the enabled menu
 * tree from one tenant's own database, builds a permission tree marked with the version's menus,
 * and lists the tenants already bound to the version.
 */
using NORNEZA.BaseData.Domain.ApiModel.Common;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// API
    /// 多组织-版本-租户-功能绑定
    ///（根据新建功能模块更新功能授权）
    /// </summary>
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {

        /// <summary>
        /// 功能授权-保存
        /// </summary>
        /// <returns></returns>
        [Route("TenantMenuSync")]
        [HttpPost]
        public ResponseModel<bool> TenantMenuSync(List<string> ids)
        {

            var current = System.DateTime.Now;
            var confirmUser = ApiUser.USER_ID;
            var confirmDate = current;
            ResponseModel<bool> result = new ResponseModel<bool> { flag = 0 };
            BaseFilter filter = new BaseFilter();
            filter.IgnoreOrgRule = true;
            // The second entry of ids is read as the version ID, so ids needs at least two
            // entries. A missing entry or a non-GUID string throws before any data is read.
            var version = GetEntityByID<T_OP_VERSION>(new Guid(ids[1]));
            if (version == null)
            {
                result.message = "没有版本信息";
                return result;
            }

            // The org rule is ignored so that every binding row for the version is loaded. The
            // rows in this list are the same objects that the transaction flags and updates.
            List<T_OP_VERSION_TENANT> versionTenants = GetEntities<T_OP_VERSION_TENANT>(x => x.VERSION_ID == new Guid(ids[1]), filter).ToList();
            // Tenants that are bound to the version but missing from ids count as unchecked. For
            // example, if tenants A and B are bound and ids holds only A's ID plus the version ID,
            // B's row lands in this list.
            var unChecks = versionTenants.Where(x => !ids.Contains(x.TENANT_ID.ToString())).ToList();

            WithTransaction(context =>
            {
                //查找功能租户关系表里是否存在未固化的并置于删除
                var unCommits = versionTenants.Where(x => ids.Contains(x.TENANT_ID.ToString())).ToList();
                // Existing rows for tenants that are still selected are flagged as deleted here.
                // The add loop below binds those tenants again with the current menus.
                foreach (var item in unCommits)
                {
                    item.IS_DELETE = 1;
                }
                context.Update<T_OP_VERSION_TENANT>(unCommits);

                //解绑已选中取消的功能模块关系
                if (unChecks.Any())
                {
                    foreach (var item in unChecks)
                    {
                        item.IS_DELETE = 1;
                        // The module data of each unchecked tenant is removed before its flagged
                        // row is written.
                        context.DeleteVersionTenantInfo(item.TENANT_ID.ToString());
                    }
                    context.Update<T_OP_VERSION_TENANT>(unChecks);
                }

                //选中租户应用功能模块
                List<T_OP_VERSION_TENANT> newVersionTenants = new List<T_OP_VERSION_TENANT>();
                // The version's menus are fetched once and passed unchanged to every new tenant's
                // module data.
                var opMenu = GetStatusMenus(version.ID);
                foreach (var item in ids)
                {
                    // Every entry in ids is parsed as a GUID here, so the whole list must hold
                    // GUID strings. Only tenants with no live row for this version get a new
                    // row and module data.
                    if (!versionTenants.Any(x => x.TENANT_ID == new Guid(item) && x.IS_DELETE != 1))
                    {
                        var newTenant = new T_OP_VERSION_TENANT
                        {
                            ID = Guid.NewGuid(),
                            TENANT_ID = new Guid(item),
                            VERSION_ID = version.ID,
                            CONFIRM_USER = confirmUser,
                            CONFIRM_DATE = confirmDate
                        };
                        newVersionTenants.Add(newTenant);
                        // The binding row and the tenant's module data are written through the
                        // same context, so they are committed or rolled back together.
                        context.AddVersionTenantInfo(newTenant.VERSION_ID.ToString(), item, opMenu);
                    }

                }
                context.AddRange<T_OP_VERSION_TENANT>(newVersionTenants);

                // The flag starts at 0 and becomes 1 only when the transaction body reaches its
                // end.
                result.flag = 1;
                result.data = true;
            });

            return result;

        }

        /// <summary>
        /// 功能授过滤
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetRolePermissionKeyword")]
        public ResponseModel<RolePermissionResul> GetRolePermissionKeyword(KeywordPageFilter pageFilter)
        {
            List<RolePermissionTreeModel> rolePermissionTreeModels = new List<RolePermissionTreeModel>();

            IEnumerable<TreeNode<T_PF_MENU>>? treeOrgs = null;
            BaseFilter filter = new BaseFilter();
            filter.IgnoreOrgRule = true;
            // Keyword carries the version ID, and Parameter6 carries the tenant ID, which also
            // serves as the menu organisation.
            VersionTenant versionTenant = new VersionTenant()
            {
                VersionId = pageFilter.Keyword
            };
            List<T_OP_VERSION_MENU>? versionMenus = null;
            List<T_OP_VERSION_TENANT>? versionTenants = null;
            // Parameter6 must name an existing tenant, because the next line reads its connection
            // ID with no null check.
            var tenant = GetEntities<T_OP_TENANT>(x => x.ID == new Guid(pageFilter.Parameter6), filter).FirstOrDefault();
            var tenantDb = GetEntities<T_OP_TENANT_DB_CONN>(x => x.ID == tenant.DB_CONN_ID, filter).FirstOrDefault();
            if (tenantDb != null && !String.IsNullOrEmpty(tenantDb.DB_CONN))
            {
                // The menu tree is read from the tenant's own database through a separate context,
                // which the using block disposes.
                using (var context1 = new MigrationContext(tenantDb.DB_CONN))
                {
                    BaseFilter menuFilter = new BaseFilter();
                    menuFilter.IgnoreOrgRule = true;
                    menuFilter.Level = -1;
                    menuFilter.IsParentData = true;
                    List<T_PF_MENU> orgs = new List<T_PF_MENU>();

                    // Only enabled menus with platform category 0 that belong to the tenant's
                    // organisation make up the tree.
                    treeOrgs = context1.GetTreeOrderEntities<T_PF_MENU>(x =>
                     x.ENABLE_STATUS == (int)FMEnableStatusEnum.启用 &&
                    x.PLATFORM_CATEGORY == 0 && x.ORG_ID == new Guid(pageFilter.Parameter6), menuFilter, null, out orgs);
                }
            }
            // When no version ID is sent, both lists stay null. The tree is then built without
            // version menus, and no tenants are listed.
            if (!String.IsNullOrEmpty(versionTenant.VersionId))
            {
                versionMenus = GetEntities<T_OP_VERSION_MENU>(x => x.OP_VERSION_ID == new Guid(versionTenant.VersionId), filter).ToList();
                versionTenants = GetEntities<T_OP_VERSION_TENANT>(x => x.VERSION_ID == new Guid(versionTenant.VersionId), filter).ToList();
            }

            List<FormInfo> formInfos = new List<FormInfo>();
            List<string> checks = new List<string>();
            List<string> checkLastKey = new List<string>();
            List<string> checkTenants = new List<string>();
            // If the tenant has no connection string, the call still reports success but returns
            // empty lists and an empty tree.
            if (treeOrgs == null)
            {
                return new ResponseModel<RolePermissionResul> { flag = 1, data = new RolePermissionResul { checks = checks, checkLastKey = checkLastKey, checkTenants = checkTenants, rolePermissionTreeModels = rolePermissionTreeModels } };
            }
            //这里遍历的就是req的tree
            foreach (var treeOrg in treeOrgs)
            {
                // AddChildren walks each root node and collects form entries into formInfos, using
                // versionMenus.
                AddChildren(treeOrg, versionMenus, formInfos);
            }
            rolePermissionTreeModels = RolePermissionTreeModel.GetRolePermissionTree(formInfos);
            // Only the children of the first root are returned, so the built tree must have at
            // least one node.
            rolePermissionTreeModels = rolePermissionTreeModels[0].children;
            //选中的项
            foreach (var rolePermissionTree in rolePermissionTreeModels)
            {
                // SelectCheck fills checks and checkLastKey from each top-level node of the tree.
                SelectCheck(rolePermissionTree, checks, checkLastKey);
            }

            if (versionTenants != null && versionTenants.Any())
            {
                foreach (var item in versionTenants)
                {
                    // Every binding row loaded for the version adds its tenant ID, whatever its
                    // delete flag.
                    checkTenants.Add(item.TENANT_ID.ToString());
                }
            }


            RolePermissionResul rolePermissionResul = new RolePermissionResul
            {
                checks = checks,
                checkLastKey = checkLastKey,
                checkTenants = checkTenants,
                rolePermissionTreeModels = rolePermissionTreeModels
            };
            return new ResponseModel<RolePermissionResul> { flag = 1, data = rolePermissionResul };
        }


    }
}

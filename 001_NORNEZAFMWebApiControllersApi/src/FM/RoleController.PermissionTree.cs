/*
 * Builds the role permission tree for one organisation. A PLATFORM_TYPE rule in the request's
 * filter group picks between two branches. The web branch loads menus, forms, form relations,
 * buttons, rule columns, page definitions and the role's menu, button and column grants. The app
 * branch loads app menus, forms with PLATFORM_TYPE 2 and only the role's menu grants. Each branch
 * passes its menus to an AddChildren overload that fills a string-keyed FormInfo dictionary,
 * builds a tree from the collected values, and gathers checked keys from each root node with
 * SelectCheck.
 */
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM;

/// <summary>
/// Not Logging
/// </summary>
public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
{
    /// <summary>
    /// 获取角色权限树
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("GetRolePermissionTree")]
    public JsonActionResult<RolePermissionResul> GetRolePermissionTree([FromBody] KeywordPageFilter pageFilter)
    {
        // This one filter carries the organisation id, and after the settings below also the NUM
        // ascending sort, into every catalog query in the branch; the role grant queries build
        // fresh BaseFilter objects with only the organisation id.
        BaseFilter filter = new BaseFilter(pageFilter.OrgId);
        RolePermissionResul result = new RolePermissionResul();
        var rule = pageFilter.FilterGroup.Rules.FirstOrDefault(x => x.Field == "PLATFORM_TYPE");
        // A rule value of 0, such as the string "0", selects the web branch and any other number
        // selects the app branch; Convert.ToInt32 throws on text that is not a number.
        if (Convert.ToInt32(rule.Value) == 0)
        {
            // The request keyword is the role id. When it is null or empty, the grant lists stay
            // null and the tree is built without existing grants; otherwise it must parse as a
            // Guid.
            string roleId = pageFilter.Keyword;
            filter.Sort = "NUM";
            filter.Order = DbOrder.ASC;
            filter.Level = -1;
            filter.IsParentData = true;
            var menus = GetTreeOrderEntities<T_PF_MENU>(x => x.ENABLE_STATUS == 0 && x.PLATFORM_CATEGORY == 0, filter);
            var forms = GetEntities<T_PF_FORM>(null, filter).ToList();
            var formAccess = GetEntities<T_PF_FORM_RELATION>(null, filter).ToList();
            List<T_PF_PAGE_TABLE> pagetables = new List<T_PF_PAGE_TABLE>();
            List<T_PF_PAGE_EDIT> pageedits = new List<T_PF_PAGE_EDIT>();
            List<T_PF_PAGE_TREE> pagetrees = new List<T_PF_PAGE_TREE>();
            List<T_PF_PAGE_CHART> pageCharts = new List<T_PF_PAGE_CHART>();
            List<T_PF_PAGE_CUSTOM> pageCustoms = new List<T_PF_PAGE_CUSTOM>();
            var btns = GetEntities<T_PF_BTN>(null, filter).ToList();
            // Only columns and edit columns flagged IS_RULE are loaded, so no other column reaches
            // AddChildren.
            var columns = GetEntities<T_PF_COLUMN>(t => t.IS_RULE, filter).ToList();
            var editcolumns = GetEntities<T_PF_EDIT_COLUMN>(t => t.IS_RULE, filter).ToList();
            var forPageTables = GetEntities<T_PF_PAGE_TABLE>(null, filter).ToList();
            var forPageEdits = GetEntities<T_PF_PAGE_EDIT>(null, filter).ToList();
            var forPageTrees = GetEntities<T_PF_PAGE_TREE>(null, filter).ToList();
            var forPageCharts = GetEntities<T_PF_PAGE_CHART>(null, filter).ToList();
            var forPageCustoms = GetEntities<T_PF_PAGE_CUSTOM>(null, filter).ToList();
            var rolePerms = new List<RolePermissionTreeModel>();
            var formInfos = new List<FormInfo>();
            var dictionary = new Dictionary<string, FormInfo>();
            var pageTableInfos = new Dictionary<string, PageTables>();
            List<T_FM_ROLE_MENU_PERM> rolemenuperms = null;
            List<T_FM_ROLE_MENU_PERM_BTN> rolemenuermbtns = null;
            List<T_FM_ROLE_MENU_PERM_COL> rolemenuermcols = null;
            if (!string.IsNullOrEmpty(roleId))
            {
                //查找角色菜单表单表
                rolemenuperms = GetEntities<T_FM_ROLE_MENU_PERM>(x => x.ROLE_ID == new Guid(roleId), new BaseFilter(pageFilter.OrgId)).ToList();
                //查找角色菜单按钮表
                rolemenuermbtns = GetEntities<T_FM_ROLE_MENU_PERM_BTN>(x => x.ROLE_ID == new Guid(roleId), new BaseFilter(pageFilter.OrgId)).ToList();
                //查找角色菜单字段
                rolemenuermcols = GetEntities<T_FM_ROLE_MENU_PERM_COL>(x => x.ROLE_ID == new Guid(roleId), new BaseFilter(pageFilter.OrgId)).ToList();
            }
            // Each top-level menu from the tree query goes to the long AddChildren overload with
            // the org id as a string; every call writes into the same formInfos list and
            // dictionary.
            foreach (var node in menus)
            {
                AddChildren(node, rolemenuperms, rolemenuermbtns, rolemenuermcols, forms, forPageTables, forPageEdits, forPageTrees, forPageCharts, forPageCustoms, pageFilter.OrgId.ToString(), formInfos, dictionary, formAccess, btns, columns, editcolumns);
            }
            var roleChecks = new List<string>();
            var roleChecklasts = new List<string>();
            // The dictionary values are appended after the AddChildren loop, so formInfos ends
            // with one entry per dictionary key, after anything AddChildren put in it.
            foreach (var item in dictionary)
            {
                formInfos.Add(item.Value);
            }

            rolePerms = RolePermissionTreeModel.GetRolePermissionTree(formInfos);
            // Element 0 of the built tree is treated as a single root, and its children become the
            // top-level nodes sent to the client; an empty result list would throw on this index.
            var rootroleperms = rolePerms[0].children;
            foreach (var role in rootroleperms)
            {
                // SelectCheck receives each top-level node together with both lists; those lists
                // are returned as checks and checkLastKey.
                SelectCheck(role, roleChecks, roleChecklasts);
            }
            result = new RolePermissionResul
            {
                checks = roleChecks,
                checkLastKey = roleChecklasts,
                rolePermissionTreeModels = rootroleperms,
            };
        }
        else
        {
            string roleId = pageFilter.Keyword;
            filter.Sort = "NUM";
            filter.Order = DbOrder.ASC;
            filter.Level = -1;
            filter.IsParentData = true;
            // The app branch reads T_PF_APPMENU without the PLATFORM_CATEGORY condition and keeps
            // only forms whose PLATFORM_TYPE is 2.
            var menus = GetTreeOrderEntities<T_PF_APPMENU>(x => x.ENABLE_STATUS == 0, filter);
            var forms = GetEntities<T_PF_FORM>(x => x.PLATFORM_TYPE == 2, filter).ToList();
            var rolePerms = new List<RolePermissionTreeModel>();
            var formInfos = new List<FormInfo>();
            var dictionary = new Dictionary<string, FormInfo>();
            List<T_FM_ROLE_MENU_PERM> rolemenuperms = null;
            // Only menu-form grants are loaded here; button and column grants play no part in the
            // app tree.
            if (!string.IsNullOrEmpty(roleId))
            {
                //查找角色菜单表单表
                rolemenuperms = GetEntities<T_FM_ROLE_MENU_PERM>(x => x.ROLE_ID == new Guid(roleId), new BaseFilter(pageFilter.OrgId)).ToList();
            }
            foreach (var node in menus)
            {
                // The four-argument AddChildren overload receives no org id, form relations,
                // buttons or columns.
                AddChildren(node, rolemenuperms, dictionary, forms);
            }
            var roleChecks = new List<string>();
            var roleChecklasts = new List<string>();
            foreach (var item in dictionary)
            {
                formInfos.Add(item.Value);
            }
            rolePerms = RolePermissionTreeModel.GetRolePermissionTree(formInfos);
            // The root is handled as in the web branch: the children of element 0 are returned.
            var rootroleperms = rolePerms[0].children;
            foreach (var role in rootroleperms)
            {
                SelectCheck(role, roleChecks, roleChecklasts);
            }
            result = new RolePermissionResul
            {
                checks = roleChecks,
                checkLastKey = roleChecklasts,
                rolePermissionTreeModels = rootroleperms,
            };
        }
        return result;
    }
}

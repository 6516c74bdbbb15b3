/*
 * Builds tree-shaped payloads for a role's permission screens. The first is an organization tree
 * with nodes marked from the role's "org" menu bindings. The second is one department tree per
 * organization, paired with the department IDs already bound to the role. Trees are assembled by
 * finding parentless rows and recursing on PARENT_ID matches over an in-memory list. The remaining
 * helpers walk prebuilt trees: one collects checked keys, and two AddChildren overloads flatten
 * menu trees into a shared FormInfo dictionary, marking entries checked from the role's menu
 * permission rows.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.EF;
using AutoMapper;
using NORNEZA.BaseData.Domain.Entities.PF;
using Microsoft.AspNetCore.Mvc;
using AutoMapper.QueryableExtensions;
using System.Security.Cryptography;
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.Utility;
using log4net;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
    {

        #region 角色菜单权限

        /// <summary>
        /// 数据权限
        /// </summary>
        [HttpPost]
        [Route("GetTreePermissionForms")]
        public JsonActionResult<RolePermissionResul> GetTreePermissionForms([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                RolePermissionResul resul = new RolePermissionResul();
                List<RolePermissionTreeModel> rolePermissionTreeModels = new List<RolePermissionTreeModel>();
                List<FormInfo> formInfos = new List<FormInfo>();
                Dictionary<string, FormInfo> dicforms = new Dictionary<string, FormInfo>();

                // All organizations are loaded once, with PARENT_ID passed as the third argument.
                // Roots are the rows without a parent, and each root's subtree is built from this
                // same in-memory list by GetTreeData.
                var familyTree = this.GetEntities<T_FM_ORGANIZATION>(null, pageFilter, x => x.PARENT_ID);
                var rootMenu = familyTree.Where(i => !i.PARENT_ID.HasValue).ToList();
                List<string> permissionFormList = new List<string>();
                foreach (var item in rootMenu)
                {
                    var rolePermissionTreeModel = new RolePermissionTreeModel()
                    {
                        title = item.NAME,
                        key = item.ID.ToString()
                    };
                    rolePermissionTreeModel.children = this.GetTreeData(familyTree, item);
                    rolePermissionTreeModels.Add(rolePermissionTreeModel);
                }

                //查询绑定菜单组菜单编号
                var t_FM_ROLE_MENUs = this.GetEntities<T_FM_ROLE_MENU>(x => x.ROLE_ID.ToString() == pageFilter.Keyword && x.MENU_TYPE == "org", pageFilter);


                // Every app menu is loaded so that each binding's MENU_CODE can be matched in
                // memory below.
                var t_PF_APPMENUs = this.GetEntities<T_PF_APPMENU>(null, pageFilter);

                resul.RolePermissionTree.AddRange(rolePermissionTreeModels);

                //查询已经选中的
                foreach (var item in t_FM_ROLE_MENUs)
                {
                    // The first app menu with the bound MENU_CODE is taken; if no app menu has
                    // that code, the bound menu is skipped.
                    var exmenu = t_PF_APPMENUs.Where(i => i.MENU_CODE == item.MENU_CODE).FirstOrDefault();
                    if (exmenu == null)
                        continue;
                    // The node keyed by the matched menu's PARENT_ID is marked through the other
                    // SelectCheck overload, whose returned tree replaces RolePermissionTree.
                    // Bindings are applied one by one, so each call sees the marks left by earlier
                    // ones.
                    resul.RolePermissionTree = SelectCheck(resul.RolePermissionTree, exmenu.PARENT_ID.ToString());
                }
                return resul;
            }, 0);

        }
        #endregion
        #region 组织绑定部门

        [HttpPost]
        [Route("GetTreeDepartment")]
        public JsonActionResult<object> GetTreeDepartment([FromBody] KeywordPageFilter filter)
        {
            return SafeExecute<object>(() =>
            {
                List<OrgTreeData> resul = new List<OrgTreeData>();

                // The first entry describes the filter's own organization; entries for each ID in
                // OrgRule follow in that order.
                OrgTreeData orgTreeData = new OrgTreeData();
                //查询启用的菜单组
                IEnumerable<T_FM_DEPARTMENT> departmentList = GetEntities<T_FM_DEPARTMENT>(null, filter);

                // Root departments are those with no PARENT_ID. Top-level nodes always get a
                // children list, even an empty one, unlike nested nodes built by
                // GetDepartmentTreeData.
                List<T_FM_DEPARTMENT> rootMenu = departmentList.Where(i => !i.PARENT_ID.HasValue).ToList();

                List<TreeDataModel> rolePermissionTreeModels = new List<TreeDataModel>();
                foreach (var item in rootMenu)
                {
                    TreeDataModel rolePermissionTreeModel = new TreeDataModel()
                    {
                        title = item.NAME,
                        key = item.ID.ToString()
                    };
                    rolePermissionTreeModel.children = GetDepartmentTreeData(departmentList, item);
                    rolePermissionTreeModels.Add(rolePermissionTreeModel);
                }

                orgTreeData.treeDataModels.AddRange(rolePermissionTreeModels);

                //查询绑定菜单组菜单编号
                var currentDept = GetEntities<T_FM_DEPARTMENT>(x => x.ORG_ID == filter.OrgId, filter).Select(x => x.ID);
                // Checked keys are limited to departments whose ORG_ID matches the filter's OrgId,
                // so bindings of the same role to departments in other organizations do not appear
                // in this entry.
                var t_FM_ROLE_DEPARTMENTs = GetEntities<T_FM_ROLE_DEPARTMENT>(x => x.ROLE_ID.ToString() == filter.Keyword && currentDept.Contains(x.DEPARTMENT_ID), filter);
                orgTreeData.departmentCheckedKeys.AddRange(t_FM_ROLE_DEPARTMENTs.Select(x => x.DEPARTMENT_ID));

                var org = GetEntity<T_FM_ORGANIZATION>(x => x.ID == filter.OrgId, filter);
                orgTreeData.OrgId = filter.OrgId.ToString();
                orgTreeData.title = org.NAME;
                resul.Add(orgTreeData);

                if (filter.OrgRule.Any())
                {
                    filter.IgnoreOrgRule = false;
                    // One BaseFilter is reused for every OrgRule entry. Only its OrgId changes per
                    // pass, which scopes both the department list and the role-department lookup
                    // to that organization.
                    var filter2 = new BaseFilter();
                    foreach (var orgid in filter.OrgRule)
                    {
                        filter2.OrgId = orgid;
                        orgTreeData = new OrgTreeData();
                        //查询启用的菜单组
                        IEnumerable<T_FM_DEPARTMENT> departmentList1 = GetEntities<T_FM_DEPARTMENT>(null, filter2);

                        List<T_FM_DEPARTMENT> rootMenu1 = departmentList1.Where(i => !i.PARENT_ID.HasValue).ToList();

                        List<TreeDataModel> rolePermissionTreeModels1 = new List<TreeDataModel>();
                        foreach (var item in rootMenu1)
                        {
                            TreeDataModel rolePermissionTreeModel = new TreeDataModel()
                            {
                                title = item.NAME,
                                key = item.ID.ToString()
                            };
                            rolePermissionTreeModel.children = GetDepartmentTreeData(departmentList1, item);
                            rolePermissionTreeModels1.Add(rolePermissionTreeModel);
                        }

                        orgTreeData.treeDataModels.AddRange(rolePermissionTreeModels1);

                        //查询绑定菜单组菜单编号
                        var orgRuleDept = GetEntities<T_FM_DEPARTMENT>(null, filter2).Select(x => x.ID);
                        // Role matching still uses the original filter's Keyword, while the
                        // bindings themselves are scoped through filter2.
                        var t_FM_ROLE_DEPARTMENTs1 = GetEntities<T_FM_ROLE_DEPARTMENT>(x => x.ROLE_ID.ToString() == filter.Keyword && orgRuleDept.Contains(x.DEPARTMENT_ID), filter2);
                        orgTreeData.departmentCheckedKeys.AddRange(t_FM_ROLE_DEPARTMENTs1.Select(x => x.DEPARTMENT_ID));

                        // Here the organization is fetched by its ID alone rather than through a
                        // filter.
                        var org1 = GetEntity<T_FM_ORGANIZATION>(orgid);

                        orgTreeData.OrgId = orgid.ToString();
                        orgTreeData.title = org1.NAME;
                        resul.Add(orgTreeData);
                    }
                }

                return resul;

            }, 0);
        }

        /// <summary>
        /// Recursively builds the subtree under node by scanning the whole list for rows whose
        /// PARENT_ID equals node.ID, so each level is a full pass over list. Parent links must not
        /// form a cycle, or the recursion never ends. Example: rows A (root), B (parent A) and C
        /// (parent B) give A→[B→[C]].
        /// </summary>
        private List<TreeDataModel> GetDepartmentTreeData(IEnumerable<T_FM_DEPARTMENT> list, T_FM_DEPARTMENT node)
        {
            var treeData = new List<TreeDataModel>();
            var next = list.Where(x => x.PARENT_ID == node.ID);
            foreach (var item in next)
            {
                TreeDataModel rolePermissionTreeModel = new TreeDataModel()
                {
                    title = item.NAME,
                    key = item.ID.ToString()
                };
                var children = GetDepartmentTreeData(list, item);
                // A leaf keeps the default value of children instead of receiving an empty list.
                if (children.Any())
                    rolePermissionTreeModel.children = children;
                treeData.Add(rolePermissionTreeModel);
            }

            return treeData;
        }

        #endregion
        /// <summary>
        /// Walks a permission tree depth-first. Every checked node's key is appended to checks, and
        /// checked nodes with no children are also appended to checkLastKey, in visiting order.
        /// Example: checked A with checked child B and unchecked child C yields checks [A, B] and
        /// checkLastKey [B]. Every node's children must be non-null, because Count is read on each.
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

        /// <summary>
        /// Flattens an app menu tree into dicforms, recursing through every child even when a
        /// node's own entry already exists. Each menu gets an entry keyed ID_PARENTID, with Code
        /// set to its ID. Its form, if found, gets a child entry keyed and coded ID_FORMID, with
        /// the menu ID as ParentCode.
        /// </summary>
        public void AddChildren(TreeNode<T_PF_APPMENU> treeNode, List<T_FM_ROLE_MENU_PERM> t_FM_ROLE_MENU_PERMs, Dictionary<string, FormInfo> dicforms, List<T_PF_FORM> t_PF_FORMs)
        {
            var isCheck = false;
            // The key pairs the menu ID with its parent ID, so the same menu reached twice under
            // the same parent is added only once.
            if (!dicforms.ContainsKey(treeNode.Node.ID.ToString() + "_" + treeNode.Node.PARENT_ID.ToString()))
            {
                // A menu is checked when any permission row names its ID; null or empty
                // permissions leave it unchecked.
                if (t_FM_ROLE_MENU_PERMs != null && t_FM_ROLE_MENU_PERMs.Count > 0)
                    isCheck = t_FM_ROLE_MENU_PERMs.Any(x => x.MENU_ID == treeNode.Node.ID);
                else
                    isCheck = false;

                dicforms.Add(treeNode.Node.ID.ToString() + "_" + treeNode.Node.PARENT_ID.ToString(), new FormInfo()
                { Code = treeNode.Node.ID.ToString(), Title = treeNode.Node.NAME, ParentCode = treeNode.Node.PARENT_ID.ToString(), IsCheck = isCheck });

                // SingleOrDefault throws if more than one form shares the ID and returns null when
                // none does, in which case only the menu entry is added.
                var form = t_PF_FORMs.SingleOrDefault(x => x.ID == treeNode.Node.MENU_FORM_ID);
                if (form != null)
                {
                    if (!dicforms.ContainsKey(treeNode.Node.ID.ToString() + "_" + form.ID.ToString()))
                    {
                        // A form is checked only when a single permission row carries both this
                        // form ID and this menu ID.
                        if (t_FM_ROLE_MENU_PERMs != null)
                            isCheck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == treeNode.Node.ID);
                        else
                            isCheck = false;
                        dicforms.Add(treeNode.Node.ID.ToString() + "_" + form.ID.ToString(), new FormInfo()
                        { Code = treeNode.Node.ID.ToString() + "_" + form.ID.ToString(), Title = form.NAME + "(" + form.CODE + ")", ParentCode = treeNode.Node.ID.ToString(), IsCheck = isCheck });
                    }
                }
            }
            foreach (var node in treeNode.Children)
            {
                AddChildren(node, t_FM_ROLE_MENU_PERMs, dicforms, t_PF_FORMs);
            }

        }
        /// <summary>
        /// 需要返回其他机构菜单的线
        /// </summary>
        public void AddChildren(TreeNode<T_PF_MENU> treeNode,
            List<T_FM_ROLE_MENU_PERM> t_FM_ROLE_MENU_PERMs,
            List<T_FM_ROLE_MENU_PERM_BTN> permissionBtns,
            List<T_FM_ROLE_MENU_PERM_COL> permissionCols,
            List<T_PF_FORM> t_PF_FORMs,
            List<T_PF_PAGE_TABLE> pageTableList,
            List<T_PF_PAGE_EDIT> editTableList,
            List<T_PF_PAGE_TREE> treeTableList,
            List<T_PF_PAGE_CHART> charList,
            List<T_PF_PAGE_CUSTOM> customList,
            string OrgId,
            List<FormInfo> formInfos,
            Dictionary<string, FormInfo> dicforms,
            List<T_PF_FORM_RELATION> allFormRelations,
            List<T_PF_BTN> allBtns,
            List<T_PF_COLUMN> allCols,
            List<T_PF_EDIT_COLUMN> allEditCols
            )
        {
            // Uses the same deduplication and menu check as the app menu overload. The form and
            // everything related to it are instead handed to AddRelated, along with the lookup
            // lists, the shared formInfos and dicforms, and the menu ID as parent code.
            var isCheck = false;
            if (!dicforms.ContainsKey(treeNode.Node.ID.ToString() + "_" + treeNode.Node.PARENT_ID.ToString()))
            {
                if (t_FM_ROLE_MENU_PERMs != null && t_FM_ROLE_MENU_PERMs.Count > 0)
                {
                    isCheck = t_FM_ROLE_MENU_PERMs.Any(x => x.MENU_ID == treeNode.Node.ID);
                }
                else
                {
                    isCheck = false;
                }
                dicforms.Add(treeNode.Node.ID.ToString() + "_" + treeNode.Node.PARENT_ID.ToString(), new FormInfo()
                { Code = treeNode.Node.ID.ToString(), Title = treeNode.Node.NAME, ParentCode = treeNode.Node.PARENT_ID.ToString(), IsCheck = isCheck });

                // Menus without a MENU_FORM_ID add only their own entry.
                if (treeNode.Node.MENU_FORM_ID.HasValue)
                {
                    var form = t_PF_FORMs.SingleOrDefault(x => x.ID == treeNode.Node.MENU_FORM_ID);//当前设定的窗体
                                                                                                   //初始化视窗
                    List<Guid> initializes = new List<Guid>();
                    if (form != null)
                    {
                        // initializes is a fresh list for each menu's form, so whatever AddRelated
                        // collects in it is not carried over to other menus.
                        AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, treeNode.Node.ID.ToString(), dicforms, initializes, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }

            }
            // Children are visited after the parent's entries are added, so dicforms always gains
            // a parent's entries before its children's.
            foreach (var node in treeNode.Children)
            {
                AddChildren(node, t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, OrgId, formInfos, dicforms, allFormRelations, allBtns, allCols, allEditCols);
            }

        }


    }

}

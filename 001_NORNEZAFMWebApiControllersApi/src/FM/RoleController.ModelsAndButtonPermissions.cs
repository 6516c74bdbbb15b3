/*
 * Declares the data holders used to build role permission trees, plus a method that turns a form's
 * buttons into permission tree nodes. BtnPermissions walks each button in order. A button that
 * names another form by code expands that form through AddRelated when the form is not yet in
 * existForm. It then adds a button node to dicforms, which is shared across calls, and ticks the
 * node when the role already holds that button under the menu.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 用户角色控制器
    /// </summary>
    public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
    {

        #region 角色菜单权限操作

        /// <summary>
        /// 组织树，角色数据树
        /// </summary>
        public class OrgTreeData
        {
            /// <summary>
            /// Both lists start empty so callers can add to them without a null check.
            /// </summary>
            public OrgTreeData() {
                treeDataModels = new List<TreeDataModel>();
                departmentCheckedKeys = new List<Guid>();
            }
            public List<TreeDataModel> treeDataModels { get; set; }

            public List<Guid> departmentCheckedKeys { set; get; }

            public String OrgId { set; get; }
            public String title { set; get; }
        }

        //菜单权限
        public class PermInfo
        {
            public string MENUID { set; get; }
            public string ID { set; get; }
        }

        //列权限
        public class ColInfo
        {
            public string MENUID { set; get; }
            public string PERMID { set; get; }
            public string ID { set; get; }
        }

        //按钮权限
        public class BtnInfo
        {
            public string MENUID { set; get; }
            public string PERMID { set; get; }
            public string ID { set; get; }
        }

        public class PageTables
        {
            /// <summary>
            /// Each list is created empty, so a new PageTables never exposes null lists.
            /// </summary>
            public List<T_PF_PAGE_TABLE> pageTableList { set; get; } = new List<T_PF_PAGE_TABLE>();
            public List<T_PF_PAGE_EDIT> editTableList { set; get; } = new List<T_PF_PAGE_EDIT>();
            public List<T_PF_PAGE_TREE> treeTableList { set; get; } = new List<T_PF_PAGE_TREE>();
            public List<T_PF_PAGE_CHART> charList { set; get; } = new List<T_PF_PAGE_CHART>();
            public List<T_PF_PAGE_CUSTOM> customList { set; get; } = new List<T_PF_PAGE_CUSTOM>();
        }

        //菜单、按钮权限
        public void BtnPermissions(
            List<T_FM_ROLE_MENU_PERM> t_FM_ROLE_MENU_PERMs,
            List<T_FM_ROLE_MENU_PERM_BTN> permissionBtns,
            List<T_FM_ROLE_MENU_PERM_COL> permissionCols,
            List<T_PF_FORM> t_PF_FORMs,
            List<T_PF_PAGE_TABLE> pageTableList,
            List<T_PF_PAGE_EDIT> editTableList,
            List<T_PF_PAGE_TREE> treeTableList,
            List<T_PF_PAGE_CHART> charList,
            List<T_PF_PAGE_CUSTOM> customList,
            T_PF_FORM reformId,
            string OrgId,
            List<FormInfo> formInfos,
            string relateID,
            Dictionary<string, FormInfo> dicforms,
            List<Guid> existForm,
            IEnumerable<T_PF_BTN> btns,
            List<T_PF_FORM_RELATION> allFormRelations,
            List<T_PF_BTN> allBtns,
            List<T_PF_COLUMN> allCols,
            List<T_PF_EDIT_COLUMN> allEditCols)
        {
            // Recomputed for every button, so one button's checked state never carries over to the
            // next.
            bool ish = false;
            foreach (var btn in btns)
            {
                //行按钮
                if (!string.IsNullOrEmpty(btn.FORM_CODE))
                {
                    // Takes the first form whose CODE equals the button's FORM_CODE; if none
                    // matches, nothing is expanded.
                    T_PF_FORM form = t_PF_FORMs.Where(x => x.CODE == btn.FORM_CODE).FirstOrDefault();
                    // Only forms whose ID is not already in existForm are passed on to AddRelated,
                    // along with all the shared lists and dictionaries.
                    if (form != null && !existForm.Contains(form.ID))
                    {
                        this.AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }

                if (permissionBtns != null && permissionBtns.Count > 0)
                {
                    // A granted button must match both the button ID and the menu; relateID must
                    // parse as a Guid or the constructor throws.
                    ish = permissionBtns.Any(x => x.BTN_ID == btn.ID && x.MENU_ID == new Guid(relateID));
                }
                else
                {
                    // With a null or empty grant list, every button node starts unchecked.
                    ish = false;
                }

                //按钮
                if (!dicforms.ContainsKey(relateID + "_" + reformId.ID.ToString() + "_" + btn.ID.ToString() + "_BTN"))
                {
                    // The key looks like "<relateID>_<formId>_<btnId>_BTN" and is only added when
                    // absent, so the first entry wins. ParentCode "<relateID>_<formId>" attaches
                    // the node under its form. A BTN_FUN_TYPE of 1 gets the row-button title
                    // prefix.
                    dicforms.Add(relateID + "_" + reformId.ID.ToString() + "_" + btn.ID.ToString() + "_BTN", new FormInfo()
                    {
                        Code = relateID + "_" + reformId.ID.ToString() + "_" + btn.ID.ToString() + "_BTN",
                        Title = btn.BTN_FUN_TYPE == 1 ? "行按钮_" + btn.LABEL : "按钮_" + btn.LABEL,
                        ParentCode = relateID + "_" + reformId.ID.ToString(),
                        IsCheck = ish
                    });
                }
            }
        }
        #endregion
    }
}

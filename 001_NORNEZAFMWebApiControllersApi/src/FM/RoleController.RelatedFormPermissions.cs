/*
 * Builds, for one menu, a flat set of FormInfo nodes covering a form and the forms reachable from
 * it, so that a role's permissions on forms and their columns can be shown as checkable entries.
 * AddRelated takes one form and records it in the shared existForm list. It then recurses into
 * forms linked through form relations, through column SHOW_FORM_CODE values and, for type 7,
 * through table codes, and adds a node for the form plus one per column into dicforms. Parent
 * links are carried in the string keys: form nodes hang under relateID, and column nodes hang
 * under relateID_formId. Buttons of each page part are handed to BtnPermissions along with the
 * same shared dictionary and visited list, so whatever it records is seen by the rest of the walk.
 * Each node's check state comes from the role's saved form and column permission rows for this
 * menu.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;
using NORNEZA.BaseData.Domain.Entities;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Enum;
using System.Transactions;
using NORNEZA.BaseData.Domain.ApiModel.FM;
using Microsoft.AspNetCore.Routing;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 角色 前端数据逻辑
    /// </summary>
    public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
    {
        #region ----++ 角色菜单权限属性获取 ++----

        /// <summary>
        /// 角色菜单权限属性获取
        /// </summary>
        public void AddRelated(List<T_FM_ROLE_MENU_PERM>? t_FM_ROLE_MENU_PERMs,
            List<T_FM_ROLE_MENU_PERM_BTN> permissionBtns,
            List<T_FM_ROLE_MENU_PERM_COL> permissionCols,
            List<T_PF_FORM> t_PF_FORMs,
            List<T_PF_PAGE_TABLE> pageTableList,
            List<T_PF_PAGE_EDIT> editTableList,
            List<T_PF_PAGE_TREE> treeTableList,
            List<T_PF_PAGE_CHART> charList,
            List<T_PF_PAGE_CUSTOM> customList,
            T_PF_FORM form,
            string OrgId,
            List<FormInfo> formInfos,
            string relateID,
            Dictionary<string, FormInfo> dicforms,
            List<Guid> existForm,
            List<NORNEZA.BaseData.Domain.Entities.PF.T_PF_FORM_RELATION> allFormRelations,
            List<T_PF_BTN> allBtns,
            List<T_PF_COLUMN> allCols,
            List<T_PF_EDIT_COLUMN> allEditCols)
        {
            // ischeck is reused for every node this call creates. Each branch assigns it right
            // before building a FormInfo, so a value from an earlier node or an earlier branch
            // never leaks into a later one.
            Boolean ischeck = false;
            // Marking the form visited before any recursion is what stops cycles. If form A
            // relates to B and B relates back to A, the call for B finds A in existForm and does
            // not enter it again. existForm is a List, so each Contains is a linear scan, and
            // later Add calls can append the same ID again; repeated IDs do not change what
            // Contains returns.
            existForm.Add(form.ID);
            // Type 0 and type 7 forms are driven by their page tables. Both follow form relations
            // first. Type 0 then lists the table columns and buttons, while type 7 treats each
            // table CODE as the code of another form to recurse into.
            if (form.FORM_TYPE == 0 || form.FORM_TYPE == 7)
            {
                // Relations are matched by PAGE_FORM_ID, and each target form is looked up by CODE
                // in t_PF_FORMs. If several forms share a code, FirstOrDefault takes the first in
                // list order, and a code with no matching form is skipped.
                var formRelations = allFormRelations.Where(x => x.PAGE_FORM_ID == form.ID);
                // formRelations is a deferred query, so both Any and the foreach scan
                // allFormRelations.
                if (formRelations.Any())
                    foreach (var formRelation in formRelations)
                    {
                        var relationForm = t_PF_FORMs.Where(x => x.CODE == formRelation.CODE).FirstOrDefault();
                        // Recursion runs before this form's own node is added, so the nodes of
                        // related forms are put into dicforms ahead of this form's node.
                        if (relationForm != null)
                            if (!existForm.Contains(relationForm.ID))
                                AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                    }
                // A type 0 or type 7 form gets no node of its own unless it has at least one page
                // table. Its relations have already been followed either way, so related forms can
                // still appear without this form.
                List<T_PF_PAGE_TABLE> tables = pageTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (tables.Count > 0)
                {
                    // The key relateID_formId lets a form appear once per menu. If another path
                    // already created it, this branch also skips adding its columns and buttons.
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            // The form is checked when the role has a saved row for this form
                            // under this menu. new Guid(relateID) throws FormatException if
                            // relateID is not a GUID string, but only once Any evaluates the
                            // predicate, which needs a non-empty list. The Guid is rebuilt for
                            // each row tested.
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        // Example: with relateID M and form ID F, the key and Code are both M_F,
                        // ParentCode is M, and Title reads NAME(CODE).
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        // The form was already marked as visited before its relations were
                        // followed, so it is not entered again from another path.
                        existForm.Add(form.ID);

                        // Only type 0 lists columns and buttons here. Type 7 takes the else
                        // branch, where tables become links to other forms.
                        if (form.FORM_TYPE == 0)
                        {
                            foreach (var item in tables)
                            {
                                // Columns belong to a table through PAGE_TABLE_ID.
                                var cols = allCols.Where(x => x.PAGE_TABLE_ID == item.ID);
                                foreach (var col in cols)
                                {
                                    // A column that opens another form through SHOW_FORM_CODE
                                    // pulls that form into the tree as well. That form is visited
                                    // before this column's own node is added.
                                    if (!string.IsNullOrEmpty(col.SHOW_FORM_CODE))
                                    {
                                        var relationForm = t_PF_FORMs.Where(x => x.CODE == col.SHOW_FORM_CODE).FirstOrDefault();
                                        if (relationForm != null)
                                            if (!existForm.Contains(relationForm.ID))
                                                AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                                    }

                                    // A column is checked when permissionCols holds a row for this
                                    // column ID under this menu. A null or empty list leaves every
                                    // column unchecked without parsing relateID.
                                    if (permissionCols != null && permissionCols.Count > 0)
                                    {
                                        ischeck = permissionCols.Any(x => x.COLUMN_ID == col.ID && x.MENU_ID == new Guid(relateID));
                                    }
                                    else
                                    {
                                        ischeck = false;
                                    }
                                    // The column key is relateID_formId_colId_COL. For example,
                                    // M_F_C_COL with ParentCode M_F nests column C under form node
                                    // M_F. The ContainsKey test stops Dictionary.Add from throwing
                                    // when the same column is reached a second time.
                                    if (dicforms.ContainsKey(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL") == false)
                                        dicforms.Add(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", new FormInfo { Code = relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", Title = col.LABEL, ParentCode = relateID + "_" + form.ID.ToString(), IsCheck = ischeck });
                                }
                                // Buttons are matched by PAGE_ID against this table's ID, so only
                                // this table's buttons are passed on. The form handed to
                                // BtnPermissions is the current form.
                                var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                                // All the shared collections are passed through unchanged, so any
                                // entries BtnPermissions adds to dicforms or existForm are visible
                                // to the rest of this walk.
                                BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                            }
                        }
                        else
                        {
                            // Type 7: each table CODE is looked up as a form code. The matching
                            // form is recursed into and gets its own node under relateID, with its
                            // own columns and buttons, rather than appearing under this form.
                            foreach (var item in tables)
                            {
                                // As with relations, the first form in list order with that code
                                // is used, and an unmatched code is skipped.
                                var reformId = t_PF_FORMs.Where(x => x.CODE == item.CODE).FirstOrDefault();
                                if (reformId != null)
                                {
                                    // The target form is skipped when it already has a node for
                                    // this menu.
                                    if (!dicforms.ContainsKey(relateID + "_" + reformId.ID.ToString()))
                                    {
                                        // The target is also skipped when it is this form itself,
                                        // such as a table whose CODE names its own form, or when
                                        // it has already been visited.
                                        if (form.ID != reformId.ID && !existForm.Contains(reformId.ID))
                                            AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, reformId, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                                    }
                                }
                            }
                        }
                    }

                }

            }
            else if (form.FORM_TYPE == 1)
            {
                // Type 1 forms are driven by edit parts. Relations are followed the same way, then
                // each edit part supplies columns from allEditCols and its buttons.
                var formRelations = allFormRelations.Where(x => x.PAGE_FORM_ID == form.ID);
                if (formRelations.Any())
                    foreach (var formRelation in formRelations)
                    {
                        var relationForm = t_PF_FORMs.Where(x => x.CODE == formRelation.CODE).FirstOrDefault();
                        if (relationForm != null)
                            if (!existForm.Contains(relationForm.ID))
                                AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                    }
                // With no edit part, a type 1 form gets no node and no columns.
                List<T_PF_PAGE_EDIT> edits = editTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (edits.Count > 0)
                {
                    // As in type 0, columns and buttons are only added when this call creates the
                    // form node.
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        // The form ID was already recorded on entry, so this adds a second copy to
                        // existForm.
                        existForm.Add(form.ID);
                        foreach (var item in edits)
                        {
                            // Edit columns link to their part through PAGE_EDIT_ID. Their nodes
                            // use the same _COL key pattern and are checked against the same
                            // permissionCols list as table columns.
                            var cols = allEditCols.Where(x => x.PAGE_EDIT_ID == item.ID);
                            foreach (var col in cols)
                            {
                                if (!string.IsNullOrEmpty(col.SHOW_FORM_CODE))
                                {
                                    // A SHOW_FORM_CODE on an edit column pulls in the form it
                                    // opens, just as for table columns.
                                    var relationForm = t_PF_FORMs.Where(x => x.CODE == col.SHOW_FORM_CODE).FirstOrDefault();
                                    if (relationForm != null)
                                        if (!existForm.Contains(relationForm.ID))
                                            AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                                }
                                if (permissionCols != null && permissionCols.Count > 0)
                                {
                                    ischeck = permissionCols.Any(x => x.COLUMN_ID == col.ID && x.MENU_ID == new Guid(relateID));
                                }
                                else
                                {
                                    ischeck = false;
                                }
                                if (dicforms.ContainsKey(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL") == false)
                                    dicforms.Add(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", new FormInfo { Code = relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", Title = col.LABEL, ParentCode = relateID + "_" + form.ID.ToString(), IsCheck = ischeck });
                            }
                            // For edit parts, button lookup uses the edit part ID as PAGE_ID.
                            var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                            BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                        }
                    }
                }
            }
            else if (form.FORM_TYPE == 2 || form.FORM_TYPE == 6)
            {
                // Types 2 and 6 handle a tree part and an edit part. A form may have both, and the
                // tree branch runs first, so it creates the form node when trees exist.
                var formRelations = allFormRelations.Where(x => x.PAGE_FORM_ID == form.ID);
                if (formRelations.Any())
                    foreach (var formRelation in formRelations)
                    {
                        var relationForm = t_PF_FORMs.Where(x => x.CODE == formRelation.CODE).FirstOrDefault();
                        if (relationForm != null)
                            if (!existForm.Contains(relationForm.ID))
                                AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                    }
                // Tree parts contribute only buttons here, not columns.
                List<T_PF_PAGE_TREE> trees = treeTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (trees.Count > 0)
                {
                    // Tree buttons are only passed on when this branch creates the form node.
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                        foreach (var item in trees)
                        {
                            // Each tree part's buttons are matched by PAGE_ID against the tree
                            // part ID.
                            var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                            BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                        }
                    }

                }
                // If the tree branch already created the node, the guard below skips creation.
                List<T_PF_PAGE_EDIT> edits = editTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (edits.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                    }
                    // This loop sits outside the creation guard, so edit columns and buttons are
                    // added whether the node came from here or from the tree branch above.
                    foreach (var item in edits)
                    {
                        var cols = allEditCols.Where(x => x.PAGE_EDIT_ID == item.ID);
                        foreach (var col in cols)
                        {
                            if (!string.IsNullOrEmpty(col.SHOW_FORM_CODE))
                            {
                                var relationForm = t_PF_FORMs.Where(x => x.CODE == col.SHOW_FORM_CODE).FirstOrDefault();
                                if (relationForm != null)
                                    if (!existForm.Contains(relationForm.ID))
                                        AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                            }
                            if (permissionCols != null && permissionCols.Count > 0)
                            {
                                ischeck = permissionCols.Any(x => x.COLUMN_ID == col.ID && x.MENU_ID == new Guid(relateID));
                            }
                            else
                            {
                                ischeck = false;
                            }
                            // Column nodes hang under relateID_formId whichever branch created the
                            // form node. The ContainsKey test makes a second visit to the same
                            // column a no-op.
                            if (dicforms.ContainsKey(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL") == false)
                                dicforms.Add(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", new FormInfo { Code = relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", Title = col.LABEL, ParentCode = relateID + "_" + form.ID.ToString(), IsCheck = ischeck });
                        }
                        var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                        BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }
            }
            else if (form.FORM_TYPE == 3)
            {
                // Type 3 forms are chart pages. Relations are followed first, then one node is
                // created for the form, and the buttons of each chart part are passed on; charts
                // add no column nodes.
                var formRelations = allFormRelations.Where(x => x.PAGE_FORM_ID == form.ID);
                if (formRelations.Any())
                    foreach (var formRelation in formRelations)
                    {
                        var relationForm = t_PF_FORMs.Where(x => x.CODE == formRelation.CODE).FirstOrDefault();
                        if (relationForm != null)
                            if (!existForm.Contains(relationForm.ID))
                                AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                    }
                // A type 3 form without a chart part gets no node.
                List<T_PF_PAGE_CHART> charts = charList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (charts.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(form.ID.ToString() + "_" + relateID, new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                        // Chart buttons are matched by PAGE_ID against each chart part ID, and are
                        // only passed on when this branch created the node.
                        foreach (var item in charts)
                        {
                            var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                            BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                        }
                    }
                }
            }
            else if (form.FORM_TYPE == 99)
            {
                // Type 99 combines every part kind. Custom, table, edit, tree and chart parts are
                // processed in that order, and whichever part exists first creates the form node.
                var formRelations = allFormRelations.Where(x => x.PAGE_FORM_ID == form.ID);
                if (formRelations.Any())
                    foreach (var formRelation in formRelations)
                    {
                        var relationForm = t_PF_FORMs.Where(x => x.CODE == formRelation.CODE).FirstOrDefault();
                        if (relationForm != null)
                            if (!existForm.Contains(relationForm.ID))
                                AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                    }
                // Custom parts only decide whether the node and the form-level buttons are added;
                // they contribute no columns.
                List<T_PF_PAGE_CUSTOM> customs = customList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (customs.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                        // For custom parts, buttons are matched by PAGE_ID against the form ID
                        // itself rather than a part ID. BtnPermissions runs once for the form, not
                        // once per custom part.
                        var btns = allBtns.Where(x => x.PAGE_ID == form.ID);
                        BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }
                // The creation guard below only covers the node. The table loop after it always
                // runs, so table columns and buttons are added even after the custom branch made
                // the node.
                List<T_PF_PAGE_TABLE> tables = pageTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (tables.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                    }
                    foreach (var item in tables)
                    {
                        // Table columns follow the same rules as in type 0: SHOW_FORM_CODE
                        // recursion first, then a _COL node checked against permissionCols.
                        var cols = allCols.Where(x => x.PAGE_TABLE_ID == item.ID);
                        foreach (var col in cols)
                        {
                            if (!string.IsNullOrEmpty(col.SHOW_FORM_CODE))
                            {
                                var relationForm = t_PF_FORMs.Where(x => x.CODE == col.SHOW_FORM_CODE).FirstOrDefault();
                                if (relationForm != null)
                                    if (!existForm.Contains(relationForm.ID))
                                        AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                            }
                            if (permissionCols != null && permissionCols.Count > 0)
                            {
                                ischeck = permissionCols.Any(x => x.COLUMN_ID == col.ID && x.MENU_ID == new Guid(relateID));
                            }
                            else
                            {
                                ischeck = false;
                            }
                            if (dicforms.ContainsKey(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL") == false)
                                dicforms.Add(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", new FormInfo { Code = relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", Title = col.LABEL, ParentCode = relateID + "_" + form.ID.ToString(), IsCheck = ischeck });
                        }
                        // Buttons for each table are matched by the table ID.
                        var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                        BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }
                // Edit parts of a type 99 form add their columns and buttons under the same form
                // node as its table parts.
                List<T_PF_PAGE_EDIT> edits = editTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (edits.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                    }
                    foreach (var item in edits)
                    {
                        // Edit columns are keyed by column ID in the same _COL pattern as table
                        // columns, so a column ID already added by the table loop is not added
                        // twice.
                        var cols = allEditCols.Where(x => x.PAGE_EDIT_ID == item.ID);
                        foreach (var col in cols)
                        {
                            if (!string.IsNullOrEmpty(col.SHOW_FORM_CODE))
                            {
                                var relationForm = t_PF_FORMs.Where(x => x.CODE == col.SHOW_FORM_CODE).FirstOrDefault();
                                if (relationForm != null)
                                    if (!existForm.Contains(relationForm.ID))
                                        AddRelated(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, relationForm, OrgId, formInfos, relateID, dicforms, existForm, allFormRelations, allBtns, allCols, allEditCols);
                            }
                            if (permissionCols != null && permissionCols.Count > 0)
                            {
                                ischeck = permissionCols.Any(x => x.COLUMN_ID == col.ID && x.MENU_ID == new Guid(relateID));
                            }
                            else
                            {
                                ischeck = false;
                            }
                            if (dicforms.ContainsKey(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL") == false)
                                dicforms.Add(relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", new FormInfo { Code = relateID + "_" + form.ID.ToString() + "_" + col.ID.ToString() + "_COL", Title = col.LABEL, ParentCode = relateID + "_" + form.ID.ToString(), IsCheck = ischeck });
                        }
                        var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                        BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }
                // Tree parts of a type 99 form only pass their buttons on, after making sure the
                // form node exists.
                List<T_PF_PAGE_TREE> trees = treeTableList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (trees.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(relateID + "_" + form.ID.ToString(), new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                    }
                    // This loop runs whether or not this branch created the node, so tree buttons
                    // are handed over for every tree part.
                    foreach (var item in trees)
                    {
                        var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                        BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                    }

                }
                // Chart parts come last. Their buttons are passed on per chart part, after the
                // node-creation step.
                List<T_PF_PAGE_CHART> charts = charList.Where(x => x.PAGE_FORM_ID == form.ID).ToList();
                if (charts.Count > 0)
                {
                    if (!dicforms.ContainsKey(relateID + "_" + form.ID.ToString()))
                    {
                        if (t_FM_ROLE_MENU_PERMs != null)
                        {
                            ischeck = t_FM_ROLE_MENU_PERMs.Any(x => x.PERMISSION_FORM_ID == form.ID && x.MENU_ID == new Guid(relateID));
                        }
                        else
                        {
                            ischeck = false;
                        }
                        dicforms.Add(form.ID.ToString() + "_" + relateID, new FormInfo
                        {
                            Code = relateID + "_" + form.ID.ToString(),
                            Title = form.NAME + "(" + form.CODE + ")",
                            ParentCode = relateID,
                            IsCheck = ischeck
                        });
                        existForm.Add(form.ID);
                    }
                    // Chart buttons are matched by PAGE_ID against each chart part ID, independent
                    // of which branch created the node.
                    foreach (var item in charts)
                    {
                        var btns = allBtns.Where(x => x.PAGE_ID == item.ID);
                        BtnPermissions(t_FM_ROLE_MENU_PERMs, permissionBtns, permissionCols, t_PF_FORMs, pageTableList, editTableList, treeTableList, charList, customList, form, OrgId, formInfos, relateID, dicforms, existForm, btns, allFormRelations, allBtns, allCols, allEditCols);
                    }
                }
            }
            else if (form.FORM_TYPE == 4)
            {

            }
            else if (form.FORM_TYPE == 5)
            {

            }

        }

        #endregion

    }
}

/*
 * Builds the data for a role's form-permission editor, one page of forms at a time. The forms are
 * read first. If a keyword is given, the role's saved permission records are loaded, and the
 * keyword is used as the role ID. Each form's page components are then collected by form type,
 * along with their rule columns and enabled rule buttons, and grouped by form ID. Finally one
 * model is emitted per form, listing its columns and buttons. Items the role already holds are
 * marked checked, and the rest get new unsaved placeholder records tied to the form's permission
 * record.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    public partial class RoleController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.FM.T_FM_ROLE>
    {
        /// <summary>
        /// POST endpoint returning the paged forms with their column and button permission entries;
        /// the request's Keyword, when present, must be a GUID string because it is later parsed
        /// with new Guid.
        /// </summary>
        [HttpPost]
        [Route("GetPermissionForms")]
        public JsonActionResult<RolePermissionFormResultModel> GetPermissionForms(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // The whole body runs inside SafeExecute, so any exception thrown by the lookups below
            // is handled there rather than escaping the action.
            return SafeExecute(() =>
            {
                RolePermissionFormResultModel res = new RolePermissionFormResultModel();

                // No extra condition is passed, so the page is taken straight from pageFilter;
                // TotalCount is copied before the empty check so the client still sees the overall
                // count.
                var formRes = GetOrderPageEntities<T_PF_FORM>(null, pageFilter);
                var forms = formRes.Data.ToList();
                res.TotalCount = formRes.TotalCount;
                // An empty page returns early with only TotalCount set and no forms, skipping
                // every cache lookup below.
                if (forms == null || forms.Count == 0)
                {
                    return res;
                }

                var keyword = pageFilter.Keyword;
                List<T_FM_ROLE_MENU_PERM> roleMen = null;
                // Saved permissions are loaded only when a keyword is present, with their button,
                // column and form navigations included. Only records whose linked form has
                // ENABLE_STATUS 0 are kept, and without a keyword roleMen stays null.
                if (!string.IsNullOrEmpty(keyword))
                {
                    roleMen = GetEntitiesByRedis<T_FM_ROLE_MENU_PERM>(t => t.Nav_PermissionForm.ENABLE_STATUS == 0,
                        new BaseFilter(pageFilter.OrgId), keyword,
                        new string[] { "Nav_PermissionBtns", "Nav_PermissionColumns", "Nav_PermissionForm" }).ToList();
                }

                // One bucket per handled FORM_TYPE value (0, 1, 2, 3, 99); a form of any other
                // type gets no components but still appears in the output with no columns or
                // buttons.
                List<T_PF_PAGE_TABLE> tabs = new List<T_PF_PAGE_TABLE>();
                List<T_PF_PAGE_EDIT> edits = new List<T_PF_PAGE_EDIT>();
                List<T_PF_PAGE_TABLE> tableEdits = new List<T_PF_PAGE_TABLE>();
                List<T_PF_PAGE_CHART> charts = new List<T_PF_PAGE_CHART>();
                List<T_PF_PAGE_CUSTOM> custom = new List<T_PF_PAGE_CUSTOM>();
                foreach (var f in forms)
                {
                    // Each form's components are fetched by passing the form ID as the lookup key.
                    // For example, a form of type 3 adds its chart records to charts, and type 99
                    // loads custom pages with their Nav_PageForm included.
                    switch (f.FORM_TYPE)
                    {
                        case 0:
                            var tempTables = GetEntitiesByRedis<T_PF_PAGE_TABLE>(null, new BaseFilter(pageFilter.OrgId),
                                f.ID.ToString(), new string[0]).ToList();
                            tabs.AddRange(tempTables);
                            break;
                        case 1:
                            var tempEdits = GetEntitiesByRedis<T_PF_PAGE_EDIT>(null, new BaseFilter(pageFilter.OrgId), f.ID.ToString())
                                .ToList();
                            edits.AddRange(tempEdits);
                            break;
                        case 2:
                            var temptTableEdits = GetEntitiesByRedis<T_PF_PAGE_TABLE>(null, new BaseFilter(pageFilter.OrgId),
                                f.ID.ToString(), new string[0]).ToList();
                            tableEdits.AddRange(temptTableEdits);
                            break;
                        case 3:
                            var tempCharts = GetEntitiesByRedis<T_PF_PAGE_CHART>(null, new BaseFilter(pageFilter.OrgId), f.ID.ToString())
                                .ToList();
                            charts.AddRange(tempCharts);
                            break;
                        case 99:
                            var tempCustoms = GetEntitiesByRedis<T_PF_PAGE_CUSTOM>(null, new BaseFilter(pageFilter.OrgId),
                                f.ID.ToString(), new string[] { "Nav_PageForm" }).ToList();
                            custom.AddRange(tempCustoms);
                            break;
                    }
                }


                // Column rows are gathered only for type-0 tables, so only those forms can carry
                // column permissions; edits and table-edits only get buttons.
                List<Guid> tableIds = tabs.Select(t => t.ID).ToList();
                List<Guid> editIds = edits.Select(t => t.ID).ToList();
                List<Guid> tableEditIds = tableEdits.Select(t => t.ID).ToList();
                List<T_PF_COLUMN> colmuns = new List<T_PF_COLUMN>();
                foreach (Guid id in tableIds)
                {
                    // Only columns flagged IS_RULE become permission entries; other columns of the
                    // table are never offered.
                    var list = GetEntitiesByRedis<T_PF_COLUMN>(t => t.IS_RULE, new BaseFilter(pageFilter.OrgId), id.ToString(), new string[0]).ToList();
                    colmuns.AddRange(list);
                }

                // Buttons are gathered for every component kind with the same rule: IS_RULE set
                // and ENABLE_STATUS 0. All of them land in one list and are later split again by
                // their parent IDs.
                List<T_PF_BTN> btns = new List<T_PF_BTN>();
                foreach (Guid id in tableIds)
                {
                    var list = GetEntitiesByRedis<T_PF_BTN>(t => t.IS_RULE && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId),
                        id.ToString(), new string[0]).ToList();
                    btns.AddRange(list);
                }

                foreach (var id in editIds)
                {
                    var list = GetEntitiesByRedis<T_PF_BTN>(t => t.IS_RULE && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId),
                        id.ToString(), new string[0]).ToList();
                    btns.AddRange(list);
                }

                foreach (var id in tableEditIds)
                {
                    var list = GetEntitiesByRedis<T_PF_BTN>(t => t.IS_RULE && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId),
                        id.ToString(), new string[0]).ToList();
                    btns.AddRange(list);
                }

                // Charts and custom pages are iterated as entities rather than ID lists, so the
                // key is taken from each entity's ID.
                foreach (var id in charts)
                {
                    var list = GetEntitiesByRedis<T_PF_BTN>(t => t.IS_RULE && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId),
                        id.ID.ToString(), new string[0]).ToList();
                    btns.AddRange(list);
                }

                foreach (var id in custom)
                {
                    var list = GetEntitiesByRedis<T_PF_BTN>(t => t.IS_RULE && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId),
                        id.ID.ToString(), new string[0]).ToList();
                    btns.AddRange(list);
                }

                // tcs maps a form ID to its tables and their columns; fbs maps a form ID to titled
                // button groups. Both are filled from the components and read back per form when
                // building the output.
                Dictionary<Guid, Dictionary<T_PF_PAGE_TABLE, List<T_PF_COLUMN>>> tcs =
                    new Dictionary<Guid, Dictionary<T_PF_PAGE_TABLE, List<T_PF_COLUMN>>>();
                Dictionary<Guid, Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>> fbs =
                    new Dictionary<Guid, Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>>();

                if (tabs != null && tabs.Any())
                {
                    // Tables are visited by NUM and then PARENT_ID, and that is the order in which
                    // they are inserted into each form's table map.
                    var ordering = tabs.OrderBy(t => t.NUM).ThenBy(t => t.PARENT_ID).ToList();
                    foreach (T_PF_PAGE_TABLE item in ordering)
                    {
                        // A component without PAGE_FORM_ID cannot be attached to any form and is
                        // skipped entirely.
                        if (item.PAGE_FORM_ID == null) continue;
                        Dictionary<T_PF_PAGE_TABLE, List<T_PF_COLUMN>> tc;
                        // Get-or-create the per-form entry, so several tables of the same form
                        // share one map.
                        if (!tcs.TryGetValue(item.PAGE_FORM_ID.Value, out tc))
                        {
                            tc = new Dictionary<T_PF_PAGE_TABLE, List<T_PF_COLUMN>>();
                            tcs.Add(item.PAGE_FORM_ID.Value, tc);
                        }

                        var currntColumns = colmuns.Where(t => t.PAGE_TABLE_ID == item.ID).OrderBy(t => t.NUM).ToList();
                        // A table with no rule columns is not added, so it does not count toward
                        // the multi-table check used for column titles later.
                        if (currntColumns != null && currntColumns.Any())
                        {
                            tc.Add(item, currntColumns);
                        }

                        Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>> fb;
                        if (!fbs.TryGetValue(item.PAGE_FORM_ID.Value, out fb))
                        {
                            fb = new Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>();
                            fbs.Add(item.PAGE_FORM_ID.Value, fb);
                        }

                        // Buttons belonging to this table are sorted by BTN_FUN_TYPE and then NUM,
                        // which fixes their order within the group.
                        var currentBtn = btns.Where(t => t.PAGE_TABLE_ID == item.ID).OrderBy(t => t.BTN_FUN_TYPE)
                            .ThenBy(t => t.NUM)
                            .ToList();
                        // A group is added only when it has buttons, titled with the table's
                        // LABEL_NAME; empty tables therefore do not count toward the multi-group
                        // title rule.
                        if (currentBtn != null && currentBtn.Any())
                        {
                            RolePermissionFormBtnTempModel pf = new RolePermissionFormBtnTempModel();
                            pf.Title = item.LABEL_NAME;
                            fb.Add(pf, currentBtn);
                        }
                    }
                }

                // Edit components follow the same pattern as tables but match buttons through
                // PAGE_EDIT_ID and collect no columns.
                if (edits != null && edits.Any())
                {
                    foreach (var item in edits)
                    {
                        if (item.PAGE_FORM_ID == null) continue;
                        Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>> fb;
                        if (!fbs.TryGetValue(item.PAGE_FORM_ID.Value, out fb))
                        {
                            fb = new Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>();
                            fbs.Add(item.PAGE_FORM_ID.Value, fb);
                        }

                        var currentBtn = btns.Where(t => t.PAGE_EDIT_ID == item.ID).OrderBy(t => t.BTN_FUN_TYPE)
                            .ThenBy(t => t.NUM)
                            .ToList();
                        if (currentBtn != null && currentBtn.Any())
                        {
                            RolePermissionFormBtnTempModel pf = new RolePermissionFormBtnTempModel();
                            pf.Title = item.LABEL_NAME;
                            fb.Add(pf, currentBtn);
                        }
                    }
                }

                // Table-edit components match buttons through PAGE_TABLE_ID, like plain tables,
                // but contribute only buttons.
                if (tableEdits != null && tableEdits.Any())
                {
                    foreach (var item in tableEdits)
                    {
                        if (item.PAGE_FORM_ID == null) continue;
                        Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>> fb;
                        if (!fbs.TryGetValue(item.PAGE_FORM_ID.Value, out fb))
                        {
                            fb = new Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>();
                            fbs.Add(item.PAGE_FORM_ID.Value, fb);
                        }

                        var currentBtn = btns.Where(t => t.PAGE_TABLE_ID == item.ID).OrderBy(t => t.BTN_FUN_TYPE)
                            .ThenBy(t => t.NUM)
                            .ToList();
                        if (currentBtn != null && currentBtn.Any())
                        {
                            RolePermissionFormBtnTempModel pf = new RolePermissionFormBtnTempModel();
                            pf.Title = item.LABEL_NAME;
                            fb.Add(pf, currentBtn);
                        }
                    }
                }

                // Chart components match buttons through the PAGE_EDIT_ID field and take the group
                // title from LABEL instead of LABEL_NAME.
                if (charts != null && charts.Any())
                {
                    foreach (var item in charts)
                    {
                        if (item.PAGE_FORM_ID == null) continue;
                        Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>> fb;
                        if (!fbs.TryGetValue(item.PAGE_FORM_ID.Value, out fb))
                        {
                            fb = new Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>();
                            fbs.Add(item.PAGE_FORM_ID.Value, fb);
                        }

                        var currentBtn = btns.Where(t => t.PAGE_EDIT_ID == item.ID).OrderBy(t => t.BTN_FUN_TYPE)
                            .ThenBy(t => t.NUM)
                            .ToList();
                        if (currentBtn != null && currentBtn.Any())
                        {
                            RolePermissionFormBtnTempModel pf = new RolePermissionFormBtnTempModel();
                            pf.Title = item.LABEL;
                            fb.Add(pf, currentBtn);
                        }
                    }
                }

                // Custom forms are keyed by the form's own ID rather than a component's
                // PAGE_FORM_ID. Their buttons are matched on PAGE_CUSTOM_FORM_ID and titled with
                // the form NAME.
                List<T_PF_FORM> customIds = forms.Where(t => t.FORM_TYPE == 99).ToList();
                foreach (var item in customIds)
                {
                    Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>> fb;
                    if (!fbs.TryGetValue(item.ID, out fb))
                    {
                        fb = new Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>>();
                        fbs.Add(item.ID, fb);
                    }

                    var currentBtn = btns.Where(t => t.PAGE_CUSTOM_FORM_ID == item.ID).OrderBy(t => t.BTN_FUN_TYPE)
                        .ThenBy(t => t.NUM)
                        .ToList();
                    if (currentBtn != null && currentBtn.Any())
                    {
                        RolePermissionFormBtnTempModel pf = new RolePermissionFormBtnTempModel();
                        pf.Title = item.NAME;
                        fb.Add(pf, currentBtn);
                    }
                }

                List<T_FM_ROLE_MENU_PERM> roleMens = new List<T_FM_ROLE_MENU_PERM>();
                foreach (var item in forms)
                {
                    // One model is produced per form on the page, in page order, carrying the
                    // form's name and code.
                    RolePermissionFormModel model = new RolePermissionFormModel();
                    model.Title = item.NAME;
                    model.Code = item.CODE;
                    T_FM_ROLE_MENU_PERM pm = null;
                    // The first saved record for this form is used, and it can only exist when a
                    // keyword was given.
                    if (roleMen != null && roleMen.Any())
                        pm = roleMen.Where(t => t.PERMISSION_FORM_ID == item.ID).FirstOrDefault();
                    // No saved record yields a placeholder for this org and form. Its ROLE_ID is
                    // the parsed keyword, or a fresh random GUID when no keyword was sent.
                    if (pm == null)
                    {
                        pm = new T_FM_ROLE_MENU_PERM();
                        pm.ORG_ID = pageFilter.OrgId;
                        pm.PERMISSION_FORM_ID = item.ID;
                        pm.ROLE_ID = string.IsNullOrEmpty(keyword) ? Guid.NewGuid() : new Guid(keyword);
                    }

                    model.Permission = pm;
                    model.ID = item.ID;
                    // pm is never null at this point, so IsCheck is simply the found or
                    // placeholder record's IS_PERMISSION value.
                    model.IsCheck = pm != null ? pm.IS_PERMISSION : false;
                    res.Forms.Add(model);
                    // Column entries are built only for type-0 forms, matching the column
                    // collection above.
                    if (item.FORM_TYPE == 0)
                    {
                        if (tcs != null && tcs.Any())
                        {
                            Dictionary<T_PF_PAGE_TABLE, List<T_PF_COLUMN>> tc;
                            if (tcs.TryGetValue(item.ID, out tc))
                            {
                                var count = tc.Count;
                                // Column titles get a table prefix only when the form has more
                                // than one table with rule columns. For example, tables "Main" and
                                // "Detail" with a column "Name" give "Main_Name" and
                                // "Detail_Name".
                                var ishowTitle = count > 1;
                                foreach (var g in tc)
                                {
                                    foreach (var c in g.Value)
                                    {
                                        RolePermissionFormColumnModel column = new RolePermissionFormColumnModel();
                                        column.Title = ishowTitle ? g.Key.LABEL_NAME + "_" + c.LABEL : c.LABEL;
                                        T_FM_ROLE_MENU_PERM_COL pc = null;
                                        if (pm != null && pm.Nav_PermissionColumns != null &&
                                            pm.Nav_PermissionColumns.Any())
                                        {
                                            pc = pm.Nav_PermissionColumns.Where(t1 => t1.COLUMN_ID == c.ID)
                                                .FirstOrDefault();
                                        }

                                        // A column counts as checked only if the saved record
                                        // already holds a row for it. Otherwise a placeholder row
                                        // is created and linked to pm.ID, so unchecked columns
                                        // still carry the IDs needed to save them.
                                        column.IsCheck = pc != null;
                                        if (pc == null)
                                        {
                                            pc = new T_FM_ROLE_MENU_PERM_COL();
                                            pc.ORG_ID = pageFilter.OrgId;
                                            pc.COLUMN_ID = c.ID;
                                            pc.ROLE_MENU_PERMISSION_ID = pm.ID;
                                        }

                                        column.Column = pc;

                                        model.Nav_Columns.Add(column);

                                    }
                                }
                            }
                        }
                    }

                    // Button entries apply to every form type that produced a non-empty group in
                    // fbs.
                    if (fbs != null && fbs.Any())
                    {
                        Dictionary<RolePermissionFormBtnTempModel, List<T_PF_BTN>> fb;
                        if (fbs.TryGetValue(item.ID, out fb))
                        {
                            var count = fb.Count;
                            // With more than one button group, the group title is used as a prefix
                            // so buttons with equal labels stay distinguishable.
                            var ishowTitle = count > 1;
                            foreach (var g in fb)
                            {
                                foreach (var c in g.Value)
                                {
                                    RolePermissionFormBtnModel column = new RolePermissionFormBtnModel();
                                    var title = String.Empty;
                                    if (ishowTitle) title = g.Key.Title + "_";

                                    // A BTN_FUN_TYPE of 1 replaces any group prefix with a fixed
                                    // literal prefix. For type-0 forms, every other button also
                                    // gets a different fixed prefix in place of the group title.
                                    if (c.BTN_FUN_TYPE == 1)
                                    {
                                        title = "行按钮_";
                                    }
                                    else
                                    {
                                        if (item.FORM_TYPE == 0) title = "按钮_";
                                    }


                                    // Example: a type-0 form with two groups and a button of type
                                    // 0 labelled "Add" ends up with the second fixed prefix
                                    // followed by "Add", and the group title is dropped.
                                    title += c.LABEL;
                                    column.Title = title;
                                    T_FM_ROLE_MENU_PERM_BTN pc = null;
                                    if (pm != null && pm.Nav_PermissionBtns != null && pm.Nav_PermissionBtns.Any())
                                    {
                                        pc = pm.Nav_PermissionBtns.Where(t1 => t1.BTN_ID == c.ID)
                                            .FirstOrDefault();
                                    }

                                    // Same rule as columns: checked only when a saved button row
                                    // exists; otherwise a placeholder tied to this org, button and
                                    // pm.ID is returned.
                                    column.IsCheck = pc != null;
                                    if (pc == null)
                                    {
                                        pc = new T_FM_ROLE_MENU_PERM_BTN();
                                        pc.ORG_ID = pageFilter.OrgId;
                                        pc.BTN_ID = c.ID;
                                        pc.ROLE_MENU_PERMISSION_ID = pm.ID;
                                    }

                                    column.Btn = pc;

                                    model.Nav_Btns.Add(column);

                                }
                            }
                        }
                    }
                }

                // The result holds the page's total count and one model per form, each carrying
                // its permission record, column entries and button entries.
                return res;

            }, 0);
        }


    }
}

/*
 * Copies page-configuration records (form queries with their queries, and buttons along with the
 * forms they open) from a source set into a tenant. Each source record is deep-cloned, given
 * SRC_ID = source ID and ORG_ID = tenant, and re-parented to the tenant's page or form. If the
 * tenant snapshot in tenantInfo already holds a record with that SRC_ID, the clone takes over that
 * record's ID and goes into a caller-supplied save list. Otherwise it gets a fresh Guid and is
 * appended to the matching list in addEntity. AddTableBtn hands each form opened by a button to
 * AddTable with the same lists, so one pass gathers the full tree of records.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.OP.WebApi.Models;
using NORNEZA.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
        /// <summary>
        /// Bundle of page-configuration lists. Here one instance holds the tenant's existing
        /// records, matched by SRC_ID. A second instance collects brand-new records, and a third
        /// (srcInfo) is the source for button forms. The lists read or appended to must be
        /// non-null, or the LINQ calls and Add throw.
        /// </summary>
        public class TenantInfo
        {
            public List<T_PF_FORM_RELATION>? FormRelations { get; set; }
            public List<T_PF_FORM>? Forms { get; set; }
            public List<T_PF_PAGE_TABLE>? PageTables { get; set; }
            public List<T_PF_PAGE_EDIT>? PageEdits { get; set; }
            public List<T_PF_PAGE_TREE>? PageTrees { get; set; }
            public List<T_PF_PAGE_CHART>? PageCharts { get; set; }
            public List<T_PF_PAGE_CUSTOM>? PageCustoms { get; set; }
            public List<T_PF_BTN>? Btns { get; set; }
            public List<T_PF_COLUMN>? Columns { get; set; }
            public List<T_PF_PAGE_TABLE_PANEL>? TablePanels { get; set; }
            public List<T_PF_TABLE_PARAMS>? TableParams { get; set; }
            public List<T_PF_PAGE_EDIT_PANEL>? EditPanels { get; set; }
            public List<T_PF_EDIT_COLUMN>? EditColumns { get; set; }
            public List<T_PF_EDIT_COLUMN_FILTER>? EditColumnFilters { get; set; }
            public List<T_PF_EDIT_COLUMN_FILL_MAP>? EditColumnFillMaps { get; set; }
            public List<T_PF_EDIT_COLUMN_FILL_MAP_D>? EditColumnFillMapDs { get; set; }
            public List<T_PF_TREE_COLUMN>? TreeColumns { get; set; }
            public List<T_PF_PAGE_CHART_PARAM>? ChartParams { get; set; }
            public List<T_PF_COLUMN_FILTER>? ColumnFilters { get; set; }
            public List<T_PF_QUERY>? Querys { get; set; }
            public List<T_PF_FORM_QUERY>? FormQuerys { get; set; }
            public Dictionary<string, object>? DicPageTable { get; set; }
            public Dictionary<string, string>? DicPageTableRelation { get; set; }
            public Dictionary<string, string>? DicForm { get; set; }
        }
        /// <summary>
        /// Copies the query definitions of source form `form` into the tenant's form `pageFormID`,
        /// handling two levels: form queries and the queries under each. Existing tenant copies are
        /// updated in saveFormQuerys/saveQuerys, and new ones go to
        /// addEntity.FormQuerys/addEntity.Querys.
        /// </summary>
        public void AddQuerys(T_PF_FORM form, Guid tenantID, Guid pageFormID, IEnumerable<T_PF_FORM_QUERY>? optFormQuerys, List<T_PF_FORM_QUERY> saveFormQuerys, IEnumerable<T_PF_QUERY>? optQuerys, List<T_PF_QUERY> saveQuerys, TenantInfo tenantInfo, TenantInfo addEntity)
        {
            // Selects by the source form's ID, while every clone is re-pointed to pageFormID. A
            // null optFormQuerys makes Where throw ArgumentNullException.
            var formQuerys = optFormQuerys.Where(x => x.PAGE_FORM_ID == form.ID);
            foreach (var formQuery in formQuerys)
            {
                // The match uses SRC_ID, the source ID stored on an earlier copy. If several
                // tenant rows share it, FirstOrDefault takes the first.
                if (tenantInfo.FormQuerys.Any(x => x.SRC_ID == formQuery.ID))
                {
                    var o = tenantInfo.FormQuerys.FirstOrDefault(x => x.SRC_ID == formQuery.ID);
                    var clonedFormQuery4 = formQuery.DeepCloneObject();
                    // Children are found by the source form-query ID, not the tenant one.
                    var oldformQueryID = formQuery.ID;
                    clonedFormQuery4.SRC_ID = formQuery.ID;
                    clonedFormQuery4.ID = o.ID;
                    clonedFormQuery4.ORG_ID = tenantID;
                    clonedFormQuery4.PAGE_FORM_ID = pageFormID;
                    saveFormQuerys.Add(clonedFormQuery4);
                    var querys = optQuerys.Where(x => x.PAGE_FORM_QUERY_ID == oldformQueryID);
                    foreach (var query in querys)
                    {
                        if (tenantInfo.Querys.Any(x => x.SRC_ID == query.ID))
                        {
                            var n = tenantInfo.Querys.FirstOrDefault(x => x.SRC_ID == query.ID);
                            var clonedQuery2 = query.DeepCloneObject();
                            clonedQuery2.SRC_ID = query.ID;
                            clonedQuery2.ID = n.ID;
                            clonedQuery2.ORG_ID = tenantID;
                            clonedQuery2.PAGE_FORM_ID = pageFormID;
                            // The child is linked to the tenant's existing form-query ID, so
                            // parent and child both use tenant IDs. For example, source parent A
                            // with tenant copy T gives each child PAGE_FORM_QUERY_ID = T.
                            clonedQuery2.PAGE_FORM_QUERY_ID = o.ID;
                            saveQuerys.Add(clonedQuery2);
                        }
                        else
                        {
                            // A query new to the tenant can still sit under an existing form
                            // query. It is added to addEntity while its parent is saved.
                            var id = Guid.NewGuid();
                            var clonedQuery3 = query.DeepCloneObject();
                            clonedQuery3.SRC_ID = query.ID;
                            clonedQuery3.ID = id;
                            clonedQuery3.ORG_ID = tenantID;
                            clonedQuery3.PAGE_FORM_ID = pageFormID;
                            clonedQuery3.PAGE_FORM_QUERY_ID = o.ID;
                            addEntity.Querys.Add(clonedQuery3);
                        }
                    }
                }
                else
                {
                    // When the form query itself is new, its queries are not checked against
                    // tenantInfo.Querys. All of them are created with fresh IDs under the new
                    // parent.
                    var id = Guid.NewGuid();
                    var clonedFormQuery5 = formQuery.DeepCloneObject();
                    var oldformQueryID = formQuery.ID;
                    clonedFormQuery5.SRC_ID = formQuery.ID;
                    clonedFormQuery5.ID = id;
                    clonedFormQuery5.ORG_ID = tenantID;
                    clonedFormQuery5.PAGE_FORM_ID = pageFormID;
                    addEntity.FormQuerys.Add(clonedFormQuery5);
                    var querys = optQuerys.Where(x => x.PAGE_FORM_QUERY_ID == oldformQueryID);
                    foreach (var query in querys)
                    {
                        var qid = Guid.NewGuid();
                        var clonedQuery2 = query.DeepCloneObject();
                        clonedQuery2.SRC_ID = query.ID;
                        clonedQuery2.ID = qid;
                        clonedQuery2.ORG_ID = tenantID;
                        clonedQuery2.PAGE_FORM_ID = pageFormID;
                        // Links each new query to the new parent ID generated above.
                        clonedQuery2.PAGE_FORM_QUERY_ID = id;
                        addEntity.Querys.Add(clonedQuery2);
                    }
                }


            }
        }
        /// <summary>
        /// Copies the buttons in allBtn to the tenant, attaching them to newTableID or, when formId
        /// is given, to that form. Any form a button opens by FORM_CODE is then copied through
        /// AddTable, which shares all the save lists, ID maps and both TenantInfo instances.
        /// </summary>
        public void AddTableBtn(TenantInfo srcInfo, List<T_PF_FORM> savePermPFForm, List<T_PF_PAGE_TABLE> savePermPageTable, List<T_PF_PAGE_TABLE_PANEL> saveTablePanels,
            List<T_PF_TABLE_PARAMS> saveTableParams, List<T_PF_COLUMN_FILTER> saveColumFilters, List<T_PF_COLUMN> savePermCloumn, List<T_PF_PAGE_EDIT> savePermPageEdit,
            List<T_PF_PAGE_EDIT_PANEL> saveEditPanels, List<T_PF_EDIT_COLUMN> saveEditColumns, List<T_PF_EDIT_COLUMN_FILTER> saveEditColumnFilters,
            List<T_PF_EDIT_COLUMN_FILL_MAP> saveEditColumnFillMaps, List<T_PF_EDIT_COLUMN_FILL_MAP_D> saveEditColumnFillMapDs,
            List<T_PF_PAGE_TREE> savePermPageTree, List<T_PF_TREE_COLUMN> saveTreeColumns, List<T_PF_PAGE_CHART> savePermPageChart,
            List<T_PF_PAGE_CHART_PARAM> saveChartParams,
             List<T_PF_PAGE_CUSTOM> savePermPageCustom, List<T_PF_BTN> savePermBtn, List<T_PF_FORM_QUERY> saveFormQuerys, List<T_PF_QUERY> saveQuerys, List<T_PF_FORM_RELATION> savePermPFFormRelation,
            Dictionary<Guid, Guid> newSchemes, Dictionary<Guid, Guid> newTablePanels, Dictionary<Guid, Guid> newEditPanels, Guid tenantID, List<Guid> existForm, List<Guid> existTable, List<T_PF_BTN> allBtn,
             Guid newTableID, TenantInfo tenantInfo, TenantInfo addEntity, string formId = "")
        {
            foreach (var btn in allBtn)
            {
                // Fresh ID, used only when the tenant has no copy of this button yet.
                Guid bid = Guid.NewGuid();
                var clonedBtn = btn.DeepCloneObject();
                if (tenantInfo.Btns.Any(x => x.SRC_ID == btn.ID))
                {
                    var v = tenantInfo.Btns.FirstOrDefault(x => x.SRC_ID == btn.ID);
                    clonedBtn.SRC_ID = btn.ID;
                    clonedBtn.ID = v.ID;
                    clonedBtn.ORG_ID = tenantID;
                    // The default formId of "" means the button belongs to the table page
                    // newTableID. Any other value must parse as a Guid or Guid.Parse throws
                    // FormatException.
                    if (formId != "")
                    {
                        clonedBtn.PAGE_ID = Guid.Parse(formId);
                    }
                    else
                    {
                        clonedBtn.PAGE_ID = newTableID;
                    }

                    // Only links that are set on the source button are redirected. Both the table
                    // and edit links become newTableID, and null links stay null.
                    if (clonedBtn.PAGE_TABLE_ID != null)
                    {
                        clonedBtn.PAGE_TABLE_ID = newTableID;
                    }
                    if (clonedBtn.PAGE_EDIT_ID != null)
                    {
                        clonedBtn.PAGE_EDIT_ID = newTableID;
                    }

                    if (clonedBtn.PAGE_CUSTOM_FORM_ID != null && formId != "")
                    {
                        // The custom form link is redirected only when a form id was given;
                        // otherwise the source link is kept.
                        clonedBtn.PAGE_CUSTOM_FORM_ID = Guid.Parse(formId);
                    }
                    savePermBtn.Add(clonedBtn);
                    bid = v.ID;
                }
                else
                {
                    // Same field mapping as the existing-button branch, but with the new ID, and
                    // the clone is added rather than saved.
                    clonedBtn.SRC_ID = btn.ID;
                    clonedBtn.ID = bid;
                    clonedBtn.ORG_ID = tenantID;
                    if (formId != "")
                    {
                        clonedBtn.PAGE_ID = Guid.Parse(formId);
                    }
                    else
                    {
                        clonedBtn.PAGE_ID = newTableID;
                    }
                    if (clonedBtn.PAGE_TABLE_ID != null)
                    {
                        clonedBtn.PAGE_TABLE_ID = newTableID;
                    }
                    if (clonedBtn.PAGE_EDIT_ID != null)
                    {
                        clonedBtn.PAGE_EDIT_ID = newTableID;
                    }
                    // As above, the custom form link follows formId only when one was given.
                    if (clonedBtn.PAGE_CUSTOM_FORM_ID != null && formId != "")
                    {
                        clonedBtn.PAGE_CUSTOM_FORM_ID = Guid.Parse(formId);
                    }
                    addEntity.Btns.Add(clonedBtn);
                }
                // A button that opens another form names it by CODE. The form is looked up in the
                // source set, and an unknown code copies nothing.
                if (!string.IsNullOrEmpty(btn.FORM_CODE))
                {
                    var btnForm = srcInfo.Forms.FirstOrDefault(x => x.CODE == btn.FORM_CODE);
                    if (btnForm != null)
                    {

                        // The tenant already has a copy of this form, so that copy's ID is reused
                        // and the form goes to the save list.
                        if (tenantInfo.Forms.Any(x => x.SRC_ID == btnForm.ID))
                        {
                            var btnForm1 = tenantInfo.Forms.FirstOrDefault(x => x.SRC_ID == btnForm.ID);
                            var newForm = btnForm.DeepCloneObject();
                            // newForm.ID is still the source ID here. The form is skipped if that
                            // ID is in existForm, or if a form with the same CODE is already
                            // queued to save or add. This way several buttons opening one form
                            // copy it only once.
                            if (!existForm.Contains(newForm.ID) && !savePermPFForm.Any(x => x.CODE == newForm.CODE)
                                   && !addEntity.Forms.Any(x => x.CODE == newForm.CODE))
                            {
                                // AddTable receives the source form and the tenant ID its copy
                                // will carry, so the form's pages and children can be linked to
                                // that ID.
                                AddTable(srcInfo, btnForm, savePermPFForm, savePermPageTable, saveTablePanels, saveTableParams, saveColumFilters, savePermCloumn,
                                    savePermPageEdit, saveEditPanels, saveEditColumns, saveEditColumnFilters, saveEditColumnFillMaps, saveEditColumnFillMapDs, savePermPageTree,
                                    saveTreeColumns, savePermPageChart,
                                    saveChartParams,
                                    savePermPageCustom, savePermBtn, saveFormQuerys, saveQuerys, savePermPFFormRelation, newSchemes, newTablePanels, newEditPanels,
                                     tenantID, btnForm1.ID, existForm, existTable, tenantInfo, addEntity);
                                // The clone's IDs are rewritten only after AddTable returns, and
                                // the form is queued after its contents.
                                newForm.SRC_ID = btnForm.ID;
                                newForm.ID = btnForm1.ID;
                                newForm.ORG_ID = tenantID;
                                // Clears the navigation object so the copy carries only the new
                                // ORG_ID and not the source's organisation entity.
                                newForm.Nav_Org = null;
                                savePermPFForm.Add(newForm);
                            }

                        }
                        else
                        {
                            // The new form's ID is created before the guard so AddTable can point
                            // child records at it before the form itself is queued.
                            Guid newFormId = Guid.NewGuid();
                            var newForm = btnForm.DeepCloneObject();
                            if (!existForm.Contains(newForm.ID) && !savePermPFForm.Any(x => x.CODE == newForm.CODE)
                                    && !addEntity.Forms.Any(x => x.CODE == newForm.CODE))
                            {
                                AddTable(srcInfo, btnForm, savePermPFForm, savePermPageTable, saveTablePanels, saveTableParams, saveColumFilters, savePermCloumn,
                                    savePermPageEdit, saveEditPanels, saveEditColumns, saveEditColumnFilters, saveEditColumnFillMaps, saveEditColumnFillMapDs, savePermPageTree,
                                    saveTreeColumns, savePermPageChart,
                                    saveChartParams,
                                    savePermPageCustom, savePermBtn, saveFormQuerys, saveQuerys, savePermPFFormRelation, newSchemes, newTablePanels, newEditPanels,
                                     tenantID, newFormId, existForm, existTable, tenantInfo, addEntity);
                                newForm.SRC_ID = btnForm.ID;
                                newForm.ID = newFormId;
                                newForm.ORG_ID = tenantID;
                                newForm.Nav_Org = null;
                                // A form new to the tenant is appended to addEntity.Forms, not
                                // savePermPFForm. The CODE check above searches both lists.
                                addEntity.Forms.Add(newForm);
                            }
                        }

                    }
                }
            }
        }
    }
}

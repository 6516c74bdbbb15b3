/*
 * Copies template page-configuration records into one tenant: a form's query groups with their
 * query rows, and a page's buttons together with any form a button opens. Each source record is
 * matched to the tenant's existing copy through SRC_ID. If a copy exists, the clone keeps that
 * copy's ID and goes into the caller's save list. If not, the clone gets a new Guid and goes into
 * the matching list of addEntity. Every clone is stamped with the tenant's ORG_ID and re-pointed
 * at the tenant's page or form IDs. The caller must supply TenantInfo objects whose lists used
 * here are non-null.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户版本接口
    /// </summary>
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {
        /// <summary>
        /// Holds one snapshot of page-configuration rows per entity type. Here it plays three
        /// roles: srcInfo holds the template rows, tenantInfo holds the tenant's existing copies,
        /// and addEntity collects the rows still to be inserted.
        /// </summary>
        public class TenantInfo
        {
            /// <summary>
            /// Each tenant-side row carries SRC_ID, the ID of the template row it was copied from;
            /// the methods below match on it.
            /// </summary>
            public List<T_PF_FORM_RELATION> FormRelations { get; set; }
            public List<T_PF_FORM> Forms { get; set; }
            public List<T_PF_PAGE_TABLE> PageTables { get; set; }
            public List<T_PF_PAGE_EDIT> PageEdits { get; set; }
            public List<T_PF_PAGE_TREE> PageTrees { get; set; }
            public List<T_PF_PAGE_CHART> PageCharts { get; set; }
            public List<T_PF_PAGE_CUSTOM> PageCustoms { get; set; }
            public List<T_PF_BTN> Btns { get; set; }
            public List<T_PF_COLUMN> Columns { get; set; }
            public List<T_PF_PAGE_TABLE_PANEL> TablePanels { get; set; }
            public List<T_PF_TABLE_PARAMS> TableParams { get; set; }
            public List<T_PF_PAGE_EDIT_PANEL> EditPanels { get; set; }
            public List<T_PF_EDIT_COLUMN> EditColumns { get; set; }
            public List<T_PF_EDIT_COLUMN_FILTER> EditColumnFilters { get; set; }
            public List<T_PF_EDIT_COLUMN_FILL_MAP> EditColumnFillMaps { get; set; }
            public List<T_PF_EDIT_COLUMN_FILL_MAP_D> EditColumnFillMapDs { get; set; }
            public List<T_PF_TREE_COLUMN> TreeColumns { get; set; }
            public List<T_PF_PAGE_CHART_PARAM> ChartParams { get; set; }
            public List<T_PF_COLUMN_FILTER> ColumnFilters { get; set; }
            public List<T_PF_QUERY> Querys { get; set; }
            public List<T_PF_FORM_QUERY> FormQuerys { get; set; }
            public Dictionary<string, object> DicPageTable { get; set; }
            public Dictionary<string, string> DicPageTableRelation { get; set; }
            public Dictionary<string, string> DicForm { get; set; }
        }
        /// <summary>
        /// Rows for tenant copies that already exist go into saveFormQuerys and saveQuerys and keep
        /// their existing IDs. New rows go into addEntity.FormQuerys and addEntity.Querys with
        /// fresh IDs. pageFormID is the tenant form that every copied row is attached to.
        /// </summary>
        public void AddQuerys(T_PF_FORM form, Guid tenantID, Guid pageFormID, IEnumerable<T_PF_FORM_QUERY> optFormQuerys, List<T_PF_FORM_QUERY> saveFormQuerys, IEnumerable<T_PF_QUERY> optQuerys, List<T_PF_QUERY> saveQuerys, TenantInfo tenantInfo, TenantInfo addEntity)
        {
            // Only query groups of the given source form are copied; if it has none, nothing is
            // added.
            var queryFroms = optFormQuerys.Where(x => x.PAGE_FORM_ID == form.ID);
            foreach (var formQuery in queryFroms)
            {
                // The tenant already has a copy of this group, so it is updated in place rather
                // than duplicated.
                if (tenantInfo.FormQuerys.Any(x => x.SRC_ID == formQuery.ID))
                {
                    var pffquery = tenantInfo.FormQuerys.FirstOrDefault(x => x.SRC_ID == formQuery.ID);
                    var pffq = formQuery.DeepCloneObject();
                    // Child queries point at the source group's ID, so that ID is kept here to
                    // find them.
                    var oldformQueryID = formQuery.ID;
                    pffq.SRC_ID = formQuery.ID;
                    // Keeping the tenant copy's ID lets the saved row overwrite that copy instead
                    // of creating a second one.
                    pffq.ID = pffquery.ID;
                    pffq.ORG_ID = tenantID;
                    pffq.PAGE_FORM_ID = pageFormID;
                    saveFormQuerys.Add(pffq);
                    var queryss = optQuerys.Where(x => x.PAGE_FORM_QUERY_ID == oldformQueryID);
                    foreach (var query in queryss)
                    {
                        // Each query is matched on its own SRC_ID, independent of its parent
                        // group.
                        if (tenantInfo.Querys.Any(x => x.SRC_ID == query.ID))
                        {
                            var pfquery = tenantInfo.Querys.FirstOrDefault(x => x.SRC_ID == query.ID);
                            var q = query.DeepCloneObject();
                            q.SRC_ID = query.ID;
                            q.ID = pfquery.ID;
                            q.ORG_ID = tenantID;
                            q.PAGE_FORM_ID = pageFormID;
                            // Both branches attach the query to the tenant group's ID, so an
                            // existing group can gain newly added queries.
                            q.PAGE_FORM_QUERY_ID = pffquery.ID;
                            saveQuerys.Add(q);
                        }
                        else
                        {
                            var newQueryID = Guid.NewGuid();
                            var q = query.DeepCloneObject();
                            q.SRC_ID = query.ID;
                            q.ID = newQueryID;
                            q.ORG_ID = tenantID;
                            q.PAGE_FORM_ID = pageFormID;
                            q.PAGE_FORM_QUERY_ID = pffquery.ID;
                            addEntity.Querys.Add(q);
                        }
                    }
                }
                else
                {
                    // The group is new to the tenant, so none of its queries can have a tenant
                    // copy and all of them are created fresh.
                    var newFormQueryID = Guid.NewGuid();
                    var pffq = formQuery.DeepCloneObject();
                    var oldformQueryID = formQuery.ID;
                    pffq.SRC_ID = formQuery.ID;
                    pffq.ID = newFormQueryID;
                    pffq.ORG_ID = tenantID;
                    pffq.PAGE_FORM_ID = pageFormID;
                    addEntity.FormQuerys.Add(pffq);
                    var queryss = optQuerys.Where(x => x.PAGE_FORM_QUERY_ID == oldformQueryID);
                    foreach (var query in queryss)
                    {
                        var newQueryID = Guid.NewGuid();
                        var q = query.DeepCloneObject();
                        q.SRC_ID = query.ID;
                        q.ID = newQueryID;
                        q.ORG_ID = tenantID;
                        q.PAGE_FORM_ID = pageFormID;
                        // New queries are linked to the freshly generated group ID, which keeps
                        // the parent and child rows consistent before either is saved.
                        q.PAGE_FORM_QUERY_ID = newFormQueryID;
                        addEntity.Querys.Add(q);
                    }
                }
            }

        }
        /// <summary>
        /// Copies every button in allBtn onto the tenant page newTableID, or onto formId when it is
        /// non-empty. Whenever a button names a form by FORM_CODE, the source form is looked up and
        /// passed to AddTable with the same collections. When formId is non-empty it must parse as
        /// a Guid.
        /// </summary>
        public void AddTableBtn(TenantInfo srcInfo, List<T_PF_FORM> savePermPFForm,
            List<T_PF_PAGE_TABLE> savePermPageTable, List<T_PF_PAGE_TABLE_PANEL> saveTablePanels, List<T_PF_TABLE_PARAMS> saveTableParams, List<T_PF_COLUMN_FILTER> saveColumFilters,
             List<T_PF_COLUMN> savePermCloumn, List<T_PF_PAGE_EDIT> savePermPageEdit,
             List<T_PF_PAGE_EDIT_PANEL> saveEditPanels, List<T_PF_EDIT_COLUMN> saveEditColumns, List<T_PF_EDIT_COLUMN_FILTER> saveEditColumnFilters,
              List<T_PF_EDIT_COLUMN_FILL_MAP> saveEditColumnFillMaps, List<T_PF_EDIT_COLUMN_FILL_MAP_D> saveEditColumnFillMapDs,
              List<T_PF_PAGE_TREE> savePermPageTree, List<T_PF_TREE_COLUMN> saveTreeColumns, List<T_PF_PAGE_CHART> savePermPageChart,
             List<T_PF_PAGE_CHART_PARAM> saveChartParams, List<T_PF_PAGE_CUSTOM> savePermPageCustom, List<T_PF_BTN> savePermBtn,
             List<T_PF_FORM_QUERY> saveFormQuerys, List<T_PF_QUERY> saveQuerys, List<T_PF_FORM_RELATION> savePermPFFormRelation,
             Dictionary<Guid, Guid> newSchemes, Dictionary<Guid, Guid> newTablePanels, Dictionary<Guid, Guid> newEditPanels,
             Guid tenantID, List<Guid> existForm, List<Guid> existTable, List<T_PF_BTN> allBtn, Guid newTableID, TenantInfo tenantInfo, TenantInfo addEntity, string formId = "")
        {
            foreach (var btn in allBtn)
            {
                // A fresh ID for the case where the tenant has no copy of this button yet.
                var tenantBtn = Guid.NewGuid();
                if (tenantInfo.Btns.Any(x => x.SRC_ID == btn.ID))
                {
                    var pfbtn = tenantInfo.Btns.FirstOrDefault(x => x.SRC_ID == btn.ID);
                    var newBtn = btn.DeepCloneObject();
                    newBtn.SRC_ID = btn.ID;
                    newBtn.ID = pfbtn.ID;
                    newBtn.ORG_ID = tenantID;
                    // A given formId takes priority as the page owner. Example: with formId empty,
                    // PAGE_ID becomes newTableID.
                    if (formId != "")
                        newBtn.PAGE_ID = new Guid(formId);
                    else
                        newBtn.PAGE_ID = newTableID;
                    // The table and edit links are replaced only if the source set them, so a
                    // button with no table link stays unlinked. Both links are set to the same
                    // newTableID.
                    if (newBtn.PAGE_TABLE_ID != null)
                    {
                        newBtn.PAGE_TABLE_ID = newTableID;
                    }
                    if (newBtn.PAGE_EDIT_ID != null)
                    {
                        newBtn.PAGE_EDIT_ID = newTableID;
                    }
                    // The custom form link is redirected only when a form id was given;
                    // otherwise the source link is kept.
                    if (newBtn.PAGE_CUSTOM_FORM_ID != null && formId != "")
                    {
                        newBtn.PAGE_CUSTOM_FORM_ID = new Guid(formId);
                    }
                    // The existing tenant button is updated under its current ID.
                    savePermBtn.Add(newBtn);
                    tenantBtn = pfbtn.ID;
                }
                else
                {

                    var newBtn = btn.DeepCloneObject();
                    newBtn.SRC_ID = btn.ID;
                    newBtn.ID = tenantBtn;
                    newBtn.ORG_ID = tenantID;
                    if (formId != "")
                        newBtn.PAGE_ID = new Guid(formId);
                    else
                        newBtn.PAGE_ID = newTableID;
                    if (newBtn.PAGE_TABLE_ID != null)
                    {
                        newBtn.PAGE_TABLE_ID = newTableID;
                    }
                    if (newBtn.PAGE_EDIT_ID != null)
                    {
                        newBtn.PAGE_EDIT_ID = newTableID;
                    }
                    if (newBtn.PAGE_CUSTOM_FORM_ID != null && formId != "")
                    {
                        newBtn.PAGE_CUSTOM_FORM_ID = new Guid(formId);
                    }
                    // The button is new and will be inserted under the freshly generated ID.
                    addEntity.Btns.Add(newBtn);
                }

                // A button that names a form code also pulls that form, and everything AddTable
                // copies with it, into the tenant.
                if (!string.IsNullOrEmpty(btn.FORM_CODE))
                {
                    // The form is looked up by CODE among the template forms; if no template form
                    // has that code, only the button is copied.
                    var btnForm = srcInfo.Forms.FirstOrDefault(x => x.CODE == btn.FORM_CODE);
                    if (btnForm != null)
                    {
                        if (tenantInfo.Forms.Any(x => x.SRC_ID == btnForm.ID))
                        {
                            var pfForm = tenantInfo.Forms.FirstOrDefault(x => x.SRC_ID == btnForm.ID);
                            var newForm = btnForm.DeepCloneObject();

                            // The clone's ID still equals the source form's ID at this point, so
                            // existForm is checked against source IDs. The CODE checks stop a form
                            // that is already queued in either list from being copied twice.
                            if (!existForm.Contains(newForm.ID) && !savePermPFForm.Any(x => x.CODE == newForm.CODE) && !addEntity.Forms.Any(x => x.CODE == newForm.CODE))
                            {
                                // The tenant's existing form ID is passed in, so rows copied by
                                // AddTable attach to the form the tenant already has.
                                AddTable(srcInfo, btnForm, savePermPFForm, savePermPageTable,
                                    saveTablePanels, saveTableParams, saveColumFilters, savePermCloumn, savePermPageEdit,
                                     saveEditPanels, saveEditColumns, saveEditColumnFilters,
                                   saveEditColumnFillMaps, saveEditColumnFillMapDs, savePermPageTree, saveTreeColumns, savePermPageChart,
                                    saveChartParams, savePermPageCustom, savePermBtn, saveFormQuerys, saveQuerys, savePermPFFormRelation, newSchemes, newTablePanels, newEditPanels, tenantID, pfForm.ID, existForm, existTable, tenantInfo, addEntity);
                                // The form is queued only after AddTable returns, and its ID is
                                // switched from the source ID to the tenant form's ID.
                                newForm.SRC_ID = btnForm.ID;
                                newForm.ID = pfForm.ID;
                                newForm.ORG_ID = tenantID;
                                // Clearing the organization navigation leaves ORG_ID as the only
                                // tenant link on the copy.
                                newForm.Nav_Org = null;
                                savePermPFForm.Add(newForm);
                            }
                        }
                        else
                        {
                            var newForm = btnForm.DeepCloneObject();
                            // The new form ID is generated before AddTable so the rows it copies
                            // can reference the form before the form itself is queued.
                            var newFormID = Guid.NewGuid();

                            if (!existForm.Contains(newForm.ID) && !savePermPFForm.Any(x => x.CODE == newForm.CODE) && !addEntity.Forms.Any(x => x.CODE == newForm.CODE))
                            {
                                AddTable(srcInfo, btnForm, savePermPFForm, savePermPageTable,
                             saveTablePanels, saveTableParams, saveColumFilters, savePermCloumn, savePermPageEdit,
                              saveEditPanels, saveEditColumns, saveEditColumnFilters,
                            saveEditColumnFillMaps, saveEditColumnFillMapDs, savePermPageTree, saveTreeColumns, savePermPageChart,
                             saveChartParams, savePermPageCustom, savePermBtn, saveFormQuerys, saveQuerys, savePermPFFormRelation, newSchemes, newTablePanels, newEditPanels, tenantID, newFormID, existForm, existTable, tenantInfo, addEntity);
                                newForm.SRC_ID = btnForm.ID;
                                newForm.ID = newFormID;
                                newForm.ORG_ID = tenantID;
                                newForm.Nav_Org = null;
                                // The form is new to the tenant and is inserted under the ID
                                // generated above.
                                addEntity.Forms.Add(newForm);
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Copies one template page definition (a table, edit form, tree, chart or custom page) into a
 * tenant, and decides for each record whether it updates an existing tenant copy or is inserted as
 * new. A tenant copy is recognised by its SRC_ID pointing at the template record's ID. A matched
 * record keeps the tenant row's ID and goes into the caller's save lists; an unmatched record gets
 * a fresh Guid and goes into addEntity's collections. Child panels, table params and chart params
 * follow the same rule and are re-pointed at the page's tenant ID. The caller's dictionaries carry
 * ID mappings in (schemes) and out (panels and page relations), so parameter schemes must already
 * be mapped in newSchemes before pages are copied.
 */
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using Microsoft.AspNetCore.Mvc;

using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using System;
using NORNEZA.Infrastructure.Core;
using log4net;
using System.Data;
using System.Data.Common;
using NORNEZA.Infrastructure.EF;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Cors;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 单位版本
    /// </summary>
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {
        /// <summary>
        /// Changes tableType in place into the tenant copy and returns the ID that copy ends up
        /// with. That ID is the existing tenant row's ID when tenantInfo already holds a record
        /// whose SRC_ID equals the template ID, and a new Guid otherwise. srcInfo supplies the
        /// template children, tenantInfo supplies existing tenant rows and receives the relation
        /// dictionaries, and tenantID is written to each copy's ORG_ID. If T is none of the five
        /// handled page types, nothing is touched and an unused fresh Guid is returned.
        /// </summary>
        public Guid AddPageTable<T>(T tableType,Guid pageFormID,Guid tenantID,List<T> savePermPageTable,Dictionary<Guid,Guid> newSchemes,List<T_PF_PAGE_TABLE_PANEL> saveTablePanels,List<T_PF_TABLE_PARAMS> saveTableParams,Dictionary<Guid,Guid> newTablePanels,List<T_PF_PAGE_EDIT_PANEL> saveEditPanels,Dictionary<Guid,Guid> newEditPanels,List<T_PF_PAGE_CHART_PARAM> saveChartParams,TenantInfo tenantInfo,TenantInfo srcInfo,TenantInfo addEntity) where T : class
        {
            // Despite its name, this holds the page's tenant-side record ID, not the tenant. It
            // starts as the ID for an inserted copy, is replaced by the matched row's ID on an
            // update, and children use it as their parent key.
            Guid tenantId = Guid.NewGuid();
            if (tableType is T_PF_PAGE_TABLE)
            {
                // The clone keeps the template's original ID and PARAM_SCHEME_ID, because the
                // assignments below overwrite those fields on tableType itself.
                T_PF_PAGE_TABLE pageTable = (tableType as T_PF_PAGE_TABLE).DeepCloneObject();
                Guid? schemesId = pageTable.PARAM_SCHEME_ID;

                var oldPageId = pageTable.ID;
                (tableType as T_PF_PAGE_TABLE).PAGE_FORM_ID = pageFormID;
                if (pageTable.PARENT_ID!=null)
                {
                    // Records template page ID to template PARENT_ID, keyed by string; the parent
                    // ID is stored as the template value and is not remapped here.
                    tenantInfo.DicPageTable.Add(oldPageId.ToString(),pageTable.PARENT_ID);
                }
                // Example: for template ID A and a tenant row with SRC_ID A and ID B, tableType.ID
                // becomes B, the page goes to savePermPageTable for update, and B is returned.
                // Without a match, ID becomes the fresh Guid and the page is queued in addEntity
                // for insert.
                if (tenantInfo.PageTables.Any(x => x.SRC_ID ==pageTable.ID))
                {
                    var row = tenantInfo.PageTables.FirstOrDefault(x => x.SRC_ID == pageTable.ID);
                    (tableType as T_PF_PAGE_TABLE).SRC_ID = pageTable.ID;
                    (tableType as T_PF_PAGE_TABLE).ID = row.ID;
                    (tableType as T_PF_PAGE_TABLE).ORG_ID = tenantID;
                    // newSchemes maps template scheme IDs to tenant scheme IDs; its indexer throws
                    // KeyNotFoundException if the scheme was not mapped first.
                    if (pageTable.PARAM_SCHEME_ID!=null)
                    {
                      (tableType as T_PF_PAGE_TABLE).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }
                    // The update list is typed as T, so it receives whichever page type was passed
                    // in.
                    savePermPageTable.Add(tableType);
                    tenantId = row.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_TABLE).SRC_ID = pageTable.ID;
                    (tableType as T_PF_PAGE_TABLE).ID = tenantId;
                    (tableType as T_PF_PAGE_TABLE).ORG_ID = tenantID;
                    if (pageTable.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_TABLE).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }
                    addEntity.PageTables.Add(tableType as T_PF_PAGE_TABLE);
                }
                // Filtered by oldPageId because tableType.ID now holds the tenant ID; the query is
                // deferred and runs when the loop enumerates it.
                var tablePanels= srcInfo.TablePanels.Where(x => x.PAGE_TABLE_ID == oldPageId);
                foreach (var tablePanel in tablePanels)
                {
                    // Each panel is matched on its own SRC_ID, independently of its page, so a new
                    // page can get an updated panel and a matched page can get an inserted one.
                    if (tenantInfo.TablePanels.Any(x => x.SRC_ID == tablePanel.ID))
                    {
                        var row = tenantInfo.TablePanels.FirstOrDefault(x => x.SRC_ID == tablePanel.ID);
                        T_PF_PAGE_TABLE_PANEL add = tablePanel.DeepCloneObject();
                        var oldId = tablePanel.ID;
                        add.SRC_ID= tablePanel.ID;
                        add.ORG_ID = tenantID;
                        add.ID = row.ID;
                        add.PAGE_TABLE_ID = tenantId;
                        saveTablePanels.Add(add);
                        // Dictionary.Add throws ArgumentException if this template panel ID is
                        // already mapped, for example when the same page is copied twice with the
                        // same dictionaries.
                        newTablePanels.Add(oldId,row.ID);
                    }
                    else
                    {
                        Guid panelId = Guid.NewGuid();
                        T_PF_PAGE_TABLE_PANEL add = tablePanel.DeepCloneObject();
                        var oldId = tablePanel.ID;
                        add.SRC_ID = tablePanel.ID;
                        add.ID = panelId;
                        add.ORG_ID = tenantID;
                        add.PAGE_TABLE_ID = tenantId;
                        addEntity.TablePanels.Add(add);
                        newTablePanels.Add(oldId, panelId);
                    }
                }
                // Table params are matched by the template page id captured before ID was
                // overwritten, and each copy gets PAGE_TABLE_ID set to the tenant page id.
                var tableParams = srcInfo.TableParams.Where(x => x.PAGE_TABLE_ID == oldPageId);

                foreach (var tableParam in tableParams)
                {

                    // Params follow the panel rule, but no old-to-new ID mapping is recorded for
                    // them.
                    if (tenantInfo.TableParams.Any(x => x.SRC_ID == tableParam.ID))
                    {
                        var row = tenantInfo.TableParams.FirstOrDefault(x => x.SRC_ID == tableParam.ID);
                        T_PF_TABLE_PARAMS add = tableParam.DeepCloneObject();
                        add.SRC_ID = tableParam.ID;
                        add.ID = row.ID;
                        add.ORG_ID = tenantID;
                        add.PAGE_TABLE_ID = tenantId;
                        saveTableParams.Add(add);
                    }
                    else
                    {
                        Guid paramId = Guid.NewGuid();
                        T_PF_TABLE_PARAMS add = tableParam.DeepCloneObject();
                        add.SRC_ID = tableParam.ID;
                        add.ID = paramId;
                        add.ORG_ID = tenantID;
                        add.PAGE_TABLE_ID = tenantId;
                        addEntity.TableParams.Add(add);
                    }
                }
                // Template page ID to tenant page ID, both as strings. Only table and edit pages
                // get an entry here; trees, charts and custom pages do not.
                tenantInfo.DicPageTableRelation.Add(oldPageId.ToString(), tenantId.ToString());
            }
            // Edit pages mirror the table branch, except that PAGE_FORM_ID is set after the parent
            // link is recorded. The Nav_PageForm navigation is also cleared, leaving only the
            // PAGE_FORM_ID key to link the copy to its form.
            if(tableType is T_PF_PAGE_EDIT)
            {
                T_PF_PAGE_EDIT pageEdit = (tableType as T_PF_PAGE_EDIT).DeepCloneObject();
                Guid? schemesId = pageEdit.PARAM_SCHEME_ID;
                var oldPageId = pageEdit.ID;
                if (pageEdit.PARENT_ID != null)
                {
                    tenantInfo.DicPageTable.Add(oldPageId.ToString(), pageEdit.PARENT_ID);
                }
                (tableType as T_PF_PAGE_EDIT).PAGE_FORM_ID = pageFormID;
                if (tenantInfo.PageEdits.Any(x => x.SRC_ID == pageEdit.ID))
                {
                    var row = tenantInfo.PageEdits.FirstOrDefault(x => x.SRC_ID == pageEdit.ID);
                    (tableType as T_PF_PAGE_EDIT).SRC_ID = pageEdit.ID;
                    (tableType as T_PF_PAGE_EDIT).ID = row.ID;
                    (tableType as T_PF_PAGE_EDIT).ORG_ID = tenantID;
                    (tableType as T_PF_PAGE_EDIT).Nav_PageForm = null;
                    if (pageEdit.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_EDIT).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }
                    // A matched edit page goes to the same update list as table pages, and its
                    // existing tenant ID becomes the return value.
                    savePermPageTable.Add(tableType);
                    tenantId = row.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_EDIT).SRC_ID = pageEdit.ID;
                    (tableType as T_PF_PAGE_EDIT).ID = tenantId;
                    (tableType as T_PF_PAGE_EDIT).ORG_ID = tenantID;
                    (tableType as T_PF_PAGE_EDIT).Nav_PageForm = null;
                    if (pageEdit.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_EDIT).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }
                    addEntity.PageEdits.Add(tableType as T_PF_PAGE_EDIT);
                }
                // Edit panels are found by the template edit ID and re-pointed through
                // PAGE_EDIT_ID. Their mapping goes to newEditPanels, which is kept separate from
                // newTablePanels.
                var editPanels = srcInfo.EditPanels.Where(x => x.PAGE_EDIT_ID == oldPageId);
                foreach (var editPanel in editPanels)
                {
                    if (tenantInfo.EditPanels.Any(x => x.SRC_ID == editPanel.ID))
                    {
                        var row = tenantInfo.EditPanels.FirstOrDefault(x => x.SRC_ID == editPanel.ID);
                        T_PF_PAGE_EDIT_PANEL add = editPanel.DeepCloneObject();
                        var oldId = editPanel.ID;
                        add.SRC_ID = editPanel.ID;
                        add.ID = row.ID;
                        add.ORG_ID = tenantID;
                        add.PAGE_EDIT_ID = tenantId;
                        saveEditPanels.Add(add);
                        newEditPanels.Add(oldId,row.ID);
                    }
                    else
                    {
                        Guid panelId = Guid.NewGuid();
                        T_PF_PAGE_EDIT_PANEL add = editPanel.DeepCloneObject();
                        var oldId = editPanel.ID;
                        add.SRC_ID = editPanel.ID;
                        add.ID = panelId;
                        add.ORG_ID = tenantID;
                        add.PAGE_EDIT_ID = tenantId;
                        addEntity.EditPanels.Add(add);
                        newEditPanels.Add(oldId, panelId);
                    }
                }
                // Edit pages are recorded in the same relation dictionary as table pages.
                tenantInfo.DicPageTableRelation.Add(oldPageId.ToString(), tenantId.ToString());
            }
            // Tree pages have no child records and no scheme or parent handling, so only the page
            // record itself is matched and queued.
            if (tableType is T_PF_PAGE_TREE)
            {
                T_PF_PAGE_TREE pageTree = (tableType as T_PF_PAGE_TREE).DeepCloneObject();
                (tableType as T_PF_PAGE_TREE).PAGE_FORM_ID = pageFormID;

                if (tenantInfo.PageTrees.Any(x => x.SRC_ID == pageTree.ID))
                {
                    var row = tenantInfo.PageTrees.FirstOrDefault(x => x.SRC_ID == pageTree.ID);
                    (tableType as T_PF_PAGE_TREE).SRC_ID = pageTree.ID;
                    (tableType as T_PF_PAGE_TREE).ID = row.ID;
                    (tableType as T_PF_PAGE_TREE).ORG_ID = tenantID;
                    savePermPageTable.Add(tableType);
                    tenantId = row.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_TREE).SRC_ID = pageTree.ID;
                    (tableType as T_PF_PAGE_TREE).ID = tenantId;
                    (tableType as T_PF_PAGE_TREE).ORG_ID = tenantID;
                    addEntity.PageTrees.Add(tableType as T_PF_PAGE_TREE);
                }
            }
            // Chart pages remap no scheme and record no parent or relation entry, but they carry
            // chart params that must follow the chart's tenant ID.
            if (tableType is T_PF_PAGE_CHART)
            {
                T_PF_PAGE_CHART pageChart = (tableType as T_PF_PAGE_CHART).DeepCloneObject();
                // Captured before ID is overwritten, because the chart params below are found by
                // the template chart ID.
                var oldChartId = pageChart.ID;
                (tableType as T_PF_PAGE_CHART).PAGE_FORM_ID = pageFormID;
              
                if (tenantInfo.PageCharts.Any(x => x.SRC_ID == pageChart.ID))
                {
                    var row = tenantInfo.PageCharts.FirstOrDefault(x => x.SRC_ID == pageChart.ID);
                    (tableType as T_PF_PAGE_CHART).SRC_ID = pageChart.ID;
                    (tableType as T_PF_PAGE_CHART).ID = row.ID;
                    (tableType as T_PF_PAGE_CHART).ORG_ID = tenantID;
                    savePermPageTable.Add(tableType);
                    tenantId = row.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_CHART).SRC_ID = pageChart.ID;
                    (tableType as T_PF_PAGE_CHART).ID = tenantId;
                    (tableType as T_PF_PAGE_CHART).ORG_ID = tenantID;
                    addEntity.PageCharts.Add(tableType as T_PF_PAGE_CHART);
                }
                var chartParams = srcInfo.ChartParams.Where(x => x.PAGE_CHART_ID == oldChartId);
                foreach (var chartParam in chartParams)
                {
                  

                    // Chart params follow the same match rule as table params, are re-pointed
                    // through PAGE_CHART_ID, and record no ID mapping.
                    if (tenantInfo.ChartParams.Any(x => x.SRC_ID == chartParam.ID))
                    {
                        var row = tenantInfo.ChartParams.FirstOrDefault(x => x.SRC_ID == chartParam.ID);
                        T_PF_PAGE_CHART_PARAM add = chartParam.DeepCloneObject();
                        add.SRC_ID = chartParam.ID;
                        add.ID = row.ID;
                        add.ORG_ID = tenantID;
                        add.PAGE_CHART_ID = tenantId;
                        saveChartParams.Add(add);
                    }
                    else
                    {
                        Guid paramId = Guid.NewGuid();
                        T_PF_PAGE_CHART_PARAM add = chartParam.DeepCloneObject();
                        add.SRC_ID = chartParam.ID;
                        add.ID = paramId;
                        add.ORG_ID = tenantID;
                        add.PAGE_CHART_ID = tenantId;
                        addEntity.ChartParams.Add(add);
                    }
                }
            }
            // Custom pages, like trees, copy only the page record, with no children or scheme
            // remapping.
            if (tableType is T_PF_PAGE_CUSTOM)
            {
                T_PF_PAGE_CUSTOM pageCustom = (tableType as T_PF_PAGE_CUSTOM).DeepCloneObject();
                (tableType as T_PF_PAGE_CUSTOM).PAGE_FORM_ID = pageFormID;

                if (tenantInfo.PageCustoms.Any(x => x.SRC_ID == pageCustom.ID))
                {
                    var row = tenantInfo.PageCustoms.FirstOrDefault(x => x.SRC_ID == pageCustom.ID);
                    (tableType as T_PF_PAGE_CUSTOM).SRC_ID = pageCustom.ID;
                    (tableType as T_PF_PAGE_CUSTOM).ID = row.ID;
                    (tableType as T_PF_PAGE_CUSTOM).ORG_ID = tenantID;
                    savePermPageTable.Add(tableType);
                    tenantId = row.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_CUSTOM).SRC_ID = pageCustom.ID;
                    (tableType as T_PF_PAGE_CUSTOM).ID = tenantId;
                    (tableType as T_PF_PAGE_CUSTOM).ORG_ID = tenantID;
                    addEntity.PageCustoms.Add(tableType as T_PF_PAGE_CUSTOM);
                }
            }
            // For the five handled types, this is the ID the page copy has in the tenant, whether
            // matched or newly generated.
            return tenantId;
        }

    }
}

/*
 * Copies one template page component into a tenant. The passed entity is rewritten in place with
 * the tenant's ORG_ID, the given page form ID and a SRC_ID that points back at the template
 * record. It then goes either to savePermPageTable as an update or to the matching collection on
 * addEntity as an insert, depending on whether tenantInfo already holds a record with that SRC_ID.
 * Child panels and params are read from srcInfo by the template ID, deep-cloned and reparented in
 * the same way. Old-to-new ID maps are filled for later use, and newSchemes must already hold
 * every template scheme a component refers to.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System;
using System.Net.Http.Headers;
using System.Linq.Expressions;
using System.Security.Cryptography;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户角色管理
    /// </summary>
    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
        /// <summary>
        /// 添加权限菜单/页面表单表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableType"></param>
        /// <param name="pageFormID"></param>
        /// <param name="tenantID"></param>
        /// <param name="savePermPageTable"></param>
        /// <param name="newSchemes"></param>
        /// <param name="saveTablePanels"></param>
        /// <param name="saveTableParams"></param>
        /// <param name="newTablePanels"></param>
        /// <param name="saveEditPanels"></param>
        /// <param name="newEditPanels"></param>
        /// <param name="saveChartParams"></param>
        /// <param name="tenantInfo"></param>
        /// <param name="srcInfo"></param>
        /// <param name="addEntity"></param>
        /// <returns></returns>
        public Guid AddPageTable<T>(T tableType, Guid pageFormID, Guid tenantID, List<T> savePermPageTable, Dictionary<Guid, Guid> newSchemes, List<T_PF_PAGE_TABLE_PANEL> saveTablePanels,
            List<T_PF_TABLE_PARAMS> saveTableParams, Dictionary<Guid, Guid> newTablePanels, List<T_PF_PAGE_EDIT_PANEL> saveEditPanels,
            Dictionary<Guid, Guid> newEditPanels, List<T_PF_PAGE_CHART_PARAM> saveChartParams, TenantInfo tenantInfo, TenantInfo srcInfo, TenantInfo addEntity) where T : class
        {
            // Used as the tenant ID only when no tenant copy exists yet; each matching branch
            // overwrites it with the existing tenant record's ID, and if tableType is none of the
            // handled types this unused fresh value is returned.
            Guid pageId = Guid.NewGuid();

            // Table branch: besides the page itself it copies the template's table panels and
            // table params and records the template-to-tenant page ID pair.
            if (tableType is T_PF_PAGE_TABLE)
            {
                // The clone is taken before tableType is rewritten, so pageTable keeps the
                // template's ID, PARENT_ID and PARAM_SCHEME_ID while the original object itself
                // becomes the tenant record.
                var pageTable = (tableType as T_PF_PAGE_TABLE).DeepCloneObject();
                Guid? schemesId = pageTable.PARAM_SCHEME_ID;
                Guid oldPageId = pageTable.ID;
                (tableType as T_PF_PAGE_TABLE).PAGE_FORM_ID = pageFormID;

                if (pageTable.PARENT_ID != null)
                {
                    // Stores the template page ID against the template PARENT_ID as it stands,
                    // untranslated; the tenant-side IDs are only available through
                    // DicPageTableRelation, which is filled at the end of this branch.
                    tenantInfo.DicPageTable.Add(oldPageId.ToString(), pageTable.PARENT_ID);
                }

                // A tenant copy is recognised by SRC_ID equal to the template ID; the template
                // data is then written over that copy's ID and queued as an update instead of an
                // insert.
                if (tenantInfo.PageTables.Any(x => x.SRC_ID == pageTable.ID))
                {
                    // If several tenant records share this SRC_ID, the first one found supplies
                    // the ID.
                    var page = tenantInfo.PageTables.FirstOrDefault(x => x.SRC_ID == pageTable.ID);
                    (tableType as T_PF_PAGE_TABLE).SRC_ID = pageTable.ID;
                    (tableType as T_PF_PAGE_TABLE).ID = page.ID;
                    (tableType as T_PF_PAGE_TABLE).ORG_ID = tenantID;
                    // newSchemes maps template scheme IDs to tenant scheme IDs, e.g. template
                    // scheme S with newSchemes[S] = S2 stores S2; the indexer throws
                    // KeyNotFoundException if S was not mapped before this call.
                    if (pageTable.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_TABLE).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }

                    savePermPageTable.Add(tableType);
                    // From here on pageId is the existing tenant page ID, so the panels and params
                    // below are reparented to it rather than to the fresh Guid.
                    pageId = page.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_TABLE).SRC_ID = pageTable.ID;
                    (tableType as T_PF_PAGE_TABLE).ID = pageId;
                    (tableType as T_PF_PAGE_TABLE).ORG_ID = tenantID;
                    if (pageTable.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_TABLE).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }

                    // New record: inserted under the Guid generated at the start of the method.
                    addEntity.PageTables.Add(tableType as T_PF_PAGE_TABLE);
                }

                // Panels are selected by the template ID saved in oldPageId, because tableType.ID
                // has already been replaced by the tenant ID.
                var tablePanels = srcInfo.TablePanels.Where(x => x.PAGE_TABLE_ID == oldPageId);

                foreach (var tablePanel in tablePanels)
                {
                    // Same rule as for the page: a tenant panel whose SRC_ID is this template
                    // panel's ID is updated in place, otherwise a new panel is created.
                    if (tenantInfo.TablePanels.Any(x => x.SRC_ID == tablePanel.ID))
                    {
                        //修改参数方案表-在该租户已经存在该记录的情况
                        var savePanel = tenantInfo.TablePanels.FirstOrDefault(x => x.SRC_ID == tablePanel.ID);
                        var trantablepanel = new T_PF_PAGE_TABLE_PANEL();
                        // Only the clone is changed, so the template panel in srcInfo keeps its
                        // own ID and PAGE_TABLE_ID.
                        trantablepanel = tablePanel.DeepCloneObject();
                        Guid oldGuid = tablePanel.ID;
                        trantablepanel.SRC_ID = tablePanel.ID;
                        trantablepanel.ORG_ID = tenantID;
                        trantablepanel.ID = savePanel.ID;
                        // For template page A copied to tenant page B, a panel with PAGE_TABLE_ID
                        // A ends up with PAGE_TABLE_ID B.
                        trantablepanel.PAGE_TABLE_ID = pageId;
                        saveTablePanels.Add(trantablepanel);
                        // Dictionary.Add throws ArgumentException if the same template panel ID is
                        // mapped twice into newTablePanels, so each template panel may pass
                        // through here only once per map.
                        newTablePanels.Add(oldGuid, savePanel.ID);
                    }
                    else
                    {
                        //增加该记录
                        Guid newGuid = Guid.NewGuid();
                        var tranPanel = new T_PF_PAGE_TABLE_PANEL();
                        // The clone keeps every template field; only SRC_ID, ID, ORG_ID and
                        // PAGE_TABLE_ID are replaced below.
                        tranPanel = tablePanel.DeepCloneObject();
                        Guid oldGuid = tablePanel.ID;
                        tranPanel.SRC_ID = tablePanel.ID;
                        tranPanel.ID = newGuid;
                        tranPanel.ORG_ID = tenantID;
                        tranPanel.PAGE_TABLE_ID = pageId;
                        addEntity.TablePanels.Add(tranPanel);
                        // The template-to-tenant panel pair is recorded for inserts as well as
                        // updates, so later steps can resolve either case.
                        newTablePanels.Add(oldGuid, newGuid);
                    }
                }
                // Template params are selected by the template page ID taken from the snapshot,
                // then reparented to the tenant page ID.
                var tableParams = srcInfo.TableParams.Where(x => x.PAGE_TABLE_ID == oldPageId);
                foreach (var tableParam in tableParams)
                {
                    // Table params follow the panel pattern, but no old-to-new ID map is filled
                    // for them, as none is passed in.
                    if (tenantInfo.TableParams.Any(x => x.SRC_ID == tableParam.ID))
                    {
                        //修改参数方案表-在该租户已经存在该记录的情况
                        var saveParam = tenantInfo.TableParams.FirstOrDefault(x => x.SRC_ID == tableParam.ID);
                        var trantableparam = new T_PF_TABLE_PARAMS();
                        trantableparam = tableParam.DeepCloneObject();

                        trantableparam.SRC_ID = tableParam.ID;
                        trantableparam.ID = saveParam.ID;
                        trantableparam.ORG_ID = tenantID;
                        trantableparam.PAGE_TABLE_ID = pageId;
                        // Queued for update under the existing tenant param ID.
                        saveTableParams.Add(trantableparam);
                    }
                    else
                    {
                        //增加该记录
                        Guid newGuid = Guid.NewGuid();
                        var tranParam = new T_PF_TABLE_PARAMS();
                        tranParam = tableParam.DeepCloneObject();

                        tranParam.SRC_ID = tableParam.ID;
                        tranParam.ID = newGuid;
                        tranParam.ORG_ID = tenantID;
                        tranParam.PAGE_TABLE_ID = pageId;
                        // Inserted under a fresh ID; the template param's ID survives only in
                        // SRC_ID.
                        addEntity.TableParams.Add(tranParam);

                    }
                }
                // Recorded whether the page was updated or inserted; for template page A copied to
                // tenant page B the entry is "A" -> "B", both as strings.
                tenantInfo.DicPageTableRelation.Add(oldPageId.ToString(), pageId.ToString());
            }

            // Edit branch mirrors the table branch, with edit panels taking the place of table
            // panels and params.
            if (tableType is T_PF_PAGE_EDIT)
            {
                // As with tables, the clone preserves the template ID, PARENT_ID and
                // PARAM_SCHEME_ID before tableType is overwritten.
                var pageEdit = (tableType as T_PF_PAGE_EDIT).DeepCloneObject();
                var schemesId = pageEdit.PARAM_SCHEME_ID;
                Guid oldPageId = pageEdit.ID;
                if (pageEdit.PARENT_ID != null)
                {
                    tenantInfo.DicPageTable.Add(oldPageId.ToString(), pageEdit.PARENT_ID);
                }
                (tableType as T_PF_PAGE_EDIT).PAGE_FORM_ID = pageFormID;
                // Existing tenant edit pages are matched by SRC_ID, as for tables.
                if (tenantInfo.PageEdits.Any(x => x.SRC_ID == pageEdit.ID))
                {

                    var page = tenantInfo.PageEdits.FirstOrDefault(x => x.SRC_ID == pageEdit.ID);
                    
                    (tableType as T_PF_PAGE_EDIT).SRC_ID = pageEdit.ID;
                    (tableType as T_PF_PAGE_EDIT).ID = page.ID;
                    (tableType as T_PF_PAGE_EDIT).ORG_ID = tenantID;
                    pageEdit.Nav_PageForm = null;
                    if (pageEdit.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_EDIT).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }
                   
                    savePermPageTable.Add(tableType);
                    // The tenant edit page ID becomes the parent for the edit panels below.
                    pageId = page.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_EDIT).SRC_ID = pageEdit.ID;
                    (tableType as T_PF_PAGE_EDIT).ID = pageId;
                    (tableType as T_PF_PAGE_EDIT).ORG_ID = tenantID;
                    (tableType as T_PF_PAGE_EDIT).Nav_PageForm = null;
                    if (pageEdit.PARAM_SCHEME_ID != null)
                    {
                        (tableType as T_PF_PAGE_EDIT).PARAM_SCHEME_ID = newSchemes[schemesId.Value];
                    }
                    // New edit page inserted under the fresh Guid from the start of the method.
                    addEntity.PageEdits.Add(tableType as T_PF_PAGE_EDIT);
                }

                // Edit panels are selected by the template edit page ID kept in oldPageId.
                var editPanels = srcInfo.EditPanels.Where(x => x.PAGE_EDIT_ID == oldPageId);

                foreach (var editPanel in editPanels)
                {
                    if (tenantInfo.EditPanels.Any(x => x.SRC_ID == editPanel.ID))
                    {
                        //修改参数方案表-在该租户已经存在该记录的情况
                        var savePanel = tenantInfo.EditPanels.FirstOrDefault(x => x.SRC_ID == editPanel.ID);

                        var traneditpanel = new T_PF_PAGE_EDIT_PANEL();
                        // Changes go to the clone, so the template edit panel in srcInfo is left
                        // as it was.
                        traneditpanel = editPanel.DeepCloneObject();
                        Guid oldGuid = editPanel.ID;

                        traneditpanel.SRC_ID = editPanel.ID;
                        traneditpanel.ID = savePanel.ID;
                        traneditpanel.ORG_ID = tenantID;
                        traneditpanel.PAGE_EDIT_ID = pageId;
                        saveEditPanels.Add(traneditpanel);
                        // newEditPanels.Add throws if this template panel ID is already mapped.
                        newEditPanels.Add(oldGuid, savePanel.ID);
                    }
                    else
                    {
                        //增加该记录
                        Guid newGuid = Guid.NewGuid();
                        var tranPanel = new T_PF_PAGE_EDIT_PANEL();
                        tranPanel = editPanel.DeepCloneObject();
                        Guid oldGuid = editPanel.ID;

                        tranPanel.SRC_ID = editPanel.ID;
                        tranPanel.ID = newGuid;
                        tranPanel.ORG_ID = tenantID;
                        tranPanel.PAGE_EDIT_ID = pageId;
                        addEntity.EditPanels.Add(tranPanel);
                        // Inserted panels are mapped from template ID to the new Guid, the same as
                        // updated ones.
                        newEditPanels.Add(oldGuid, newGuid);
                    }
                }
                // Same template-to-tenant page ID record as in the table branch.
                tenantInfo.DicPageTableRelation.Add(oldPageId.ToString(), pageId.ToString());
            }

            // Tree branch: only the component itself is updated or inserted; it has no child
            // records here and leaves no entry in DicPageTable or DicPageTableRelation.
            if (tableType is T_PF_PAGE_TREE)
            {
                var pageTree = (tableType as T_PF_PAGE_TREE).DeepCloneObject();
                
                (tableType as T_PF_PAGE_TREE).PAGE_FORM_ID = pageFormID;
                if (tenantInfo.PageTrees.Any(x => x.SRC_ID == pageTree.ID))
                {
                    var page = tenantInfo.PageTrees.FirstOrDefault(x => x.SRC_ID == pageTree.ID);
                    (tableType as T_PF_PAGE_TREE).SRC_ID = pageTree.ID;
                    (tableType as T_PF_PAGE_TREE).ID = page.ID;
                    (tableType as T_PF_PAGE_TREE).ORG_ID = tenantID;
                    savePermPageTable.Add(tableType);
                    // The tenant tree ID is what the method returns in this case.
                    pageId = page.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_TREE).SRC_ID = pageTree.ID;
                    (tableType as T_PF_PAGE_TREE).ID = pageId;
                    (tableType as T_PF_PAGE_TREE).ORG_ID = tenantID;
                    addEntity.PageTrees.Add(tableType as T_PF_PAGE_TREE);
                }
            }

            // Chart branch: the chart is updated or inserted, then its chart params are copied; no
            // DicPageTableRelation entry is written for charts.
            if (tableType is T_PF_PAGE_CHART)
            {
                var pageChart = (tableType as T_PF_PAGE_CHART).DeepCloneObject();
                // Kept before tableType is rewritten, because the chart params below are looked up
                // by the template chart ID.
                var oldChartId = pageChart.ID;
                
                (tableType as T_PF_PAGE_CHART).PAGE_FORM_ID = pageFormID;
                if (tenantInfo.PageCharts.Any(x => x.SRC_ID == pageChart.ID))
                {
                    var page = tenantInfo.PageCharts.FirstOrDefault(x => x.SRC_ID == pageChart.ID);
                    (tableType as T_PF_PAGE_CHART).SRC_ID = pageChart.ID;
                    (tableType as T_PF_PAGE_CHART).ID = page.ID;
                    (tableType as T_PF_PAGE_CHART).ORG_ID = tenantID;
                    savePermPageTable.Add(tableType);
                    pageId = page.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_CHART).SRC_ID = pageChart.ID;
                    (tableType as T_PF_PAGE_CHART).ID = pageId;
                    (tableType as T_PF_PAGE_CHART).ORG_ID = tenantID;
                    addEntity.PageCharts.Add(tableType as T_PF_PAGE_CHART);
                }

                // Chart params are selected from srcInfo by the template chart ID and moved to the
                // tenant chart ID held in pageId.
                var chartParams = srcInfo.ChartParams.Where(x => x.PAGE_CHART_ID == oldChartId);
                foreach (var chartParam in chartParams)
                {
                    // A tenant chart param is matched by SRC_ID equal to the template param ID; as
                    // with table params, no old-to-new map is filled.
                    if (tenantInfo.ChartParams.Any(x => x.SRC_ID == chartParam.ID))
                    {
                        var saveParam = tenantInfo.ChartParams.FirstOrDefault(x => x.SRC_ID == chartParam.ID);

                        var tranchartparam = new T_PF_PAGE_CHART_PARAM();
                        tranchartparam = chartParam.DeepCloneObject();

                        tranchartparam.SRC_ID = chartParam.ID;
                        tranchartparam.ID = saveParam.ID;
                        tranchartparam.ORG_ID = tenantID;
                        tranchartparam.PAGE_CHART_ID = pageId;
                        // Queued for update under the existing tenant chart param ID.
                        saveChartParams.Add(tranchartparam);
                    }
                    else
                    {
                        //增加该记录
                        Guid newGuid = Guid.NewGuid();
                        var tranParam = new T_PF_PAGE_CHART_PARAM();
                        tranParam = chartParam.DeepCloneObject();

                        tranParam.SRC_ID = chartParam.ID;
                        tranParam.ID = newGuid;
                        tranParam.ORG_ID = tenantID;
                        tranParam.PAGE_CHART_ID = pageId;
                        // Inserted under a fresh ID; the template param stays unchanged because
                        // only its clone was modified.
                        addEntity.ChartParams.Add(tranParam);
                    }
                }
            }

            // Custom branch: like trees, only the component itself is handled, with no children
            // and no ID map entries.
            if (tableType is T_PF_PAGE_CUSTOM)
            {
                var pageCustom = (tableType as T_PF_PAGE_CUSTOM).DeepCloneObject();
                
                (tableType as T_PF_PAGE_CUSTOM).PAGE_FORM_ID = pageFormID;
                if (tenantInfo.PageCustoms.Any(x => x.SRC_ID == pageCustom.ID))
                {
                    var page = tenantInfo.PageCustoms.FirstOrDefault(x => x.SRC_ID == pageCustom.ID);
                    (tableType as T_PF_PAGE_CUSTOM).SRC_ID = pageCustom.ID;
                    (tableType as T_PF_PAGE_CUSTOM).ID = page.ID;
                    (tableType as T_PF_PAGE_CUSTOM).ORG_ID = tenantID;
                    savePermPageTable.Add(tableType);
                    // The tenant custom page ID becomes the return value.
                    pageId = page.ID;
                }
                else
                {
                    (tableType as T_PF_PAGE_CUSTOM).SRC_ID = pageCustom.ID;
                    (tableType as T_PF_PAGE_CUSTOM).ID = pageId;
                    (tableType as T_PF_PAGE_CUSTOM).ORG_ID = tenantID;
                    addEntity.PageCustoms.Add(tableType as T_PF_PAGE_CUSTOM);
                }
            }
            // Returns the tenant-side ID of the component: the ID of the existing record matched
            // by SRC_ID, or else the Guid generated at the start.
            return pageId;
        }
    }
}

/*
 * Clones a template form and everything hanging off it into one tenant form, choosing for each
 * clone the tenant ID already tied to its template or a new one, then rewriting foreign keys to
 * point at the copies. Every parent is copied before its children, whose keys take the parent
 * copy's returned ID, and copies are only collected into save or add lists. existForm, existTable,
 * newSchemes and the panel maps are shared with AddPageTable, AddTableBtn and other AddTable
 * calls, carrying state between them.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户版本：把模板表单复制给租户
    /// </summary>
    public partial class TenantVersionController : AuthorizeApiController<T_OP_VERSION>
    {
        /// <summary>
        /// Copies one template form into the tenant's form pageFormID: its table pages (the pages
        /// other pages name as PARAM_SCHEME_ID first, so newSchemes holds them), edit, tree, chart
        /// and custom pages through AddPageTable, the columns, column filters, edit columns with
        /// their filters and fill maps, and tree columns of those pages, the buttons of each page
        /// through AddTableBtn, the form's queries through AddQuerys and its relations. A tenant
        /// row whose SRC_ID is the template row keeps its ID and goes to the save lists; any other
        /// gets a new ID and goes to addEntity. The form goes to existForm, its tables to existTable.
        /// </summary>
        public void AddTable(TenantInfo srcInfo, T_PF_FORM form, List<T_PF_FORM> savePermPFForm, List<T_PF_PAGE_TABLE> savePermPageTable, List<T_PF_PAGE_TABLE_PANEL> saveTablePanels,
            List<T_PF_TABLE_PARAMS> saveTableParams, List<T_PF_COLUMN_FILTER> saveColumFilters, List<T_PF_COLUMN> savePermCloumn, List<T_PF_PAGE_EDIT> savePermPageEdit,
            List<T_PF_PAGE_EDIT_PANEL> saveEditPanels, List<T_PF_EDIT_COLUMN> saveEditColumns, List<T_PF_EDIT_COLUMN_FILTER> saveEditColumnFilters,
            List<T_PF_EDIT_COLUMN_FILL_MAP> saveEditColumnFillMaps, List<T_PF_EDIT_COLUMN_FILL_MAP_D> saveEditColumnFillMapDs,
            List<T_PF_PAGE_TREE> savePermPageTree, List<T_PF_TREE_COLUMN> saveTreeColumns, List<T_PF_PAGE_CHART> savePermPageChart, List<T_PF_PAGE_CHART_PARAM> saveChartParams,
            List<T_PF_PAGE_CUSTOM> savePermPageCustom, List<T_PF_BTN> savePermBtn, List<T_PF_FORM_QUERY> saveFormQuerys, List<T_PF_QUERY> saveQuerys, List<T_PF_FORM_RELATION> savePermPFFormRelation,
            Dictionary<Guid, Guid> newSchemes, Dictionary<Guid, Guid> newTablePanels, Dictionary<Guid, Guid> newEditPanels, Guid tenantID, Guid pageFormID, List<Guid> existForm, List<Guid> existTable,
            TenantInfo tenantInfo, TenantInfo addEntity)
        {
            // The form is marked before AddTableBtn, which receives this same list, sees any of
            // its buttons.
            existForm.Add(form.ID);
            // Wraps AddTableBtn; callers pass only the button predicate, the copied page ID and,
            // for custom-form buttons, the form ID as text.
            void Buttons(Func<T_PF_BTN, bool> onPage, Guid newPageId, string formId = "")
                => AddTableBtn(srcInfo, savePermPFForm, savePermPageTable, saveTablePanels, saveTableParams, saveColumFilters, savePermCloumn, savePermPageEdit, saveEditPanels,
                    saveEditColumns, saveEditColumnFilters, saveEditColumnFillMaps, saveEditColumnFillMapDs, savePermPageTree, saveTreeColumns, savePermPageChart, saveChartParams,
                    savePermPageCustom, savePermBtn, saveFormQuerys, saveQuerys, savePermPFFormRelation, newSchemes, newTablePanels, newEditPanels, tenantID, existForm, existTable,
                    srcInfo.Btns.Where(onPage).ToList(), newPageId, tenantInfo, addEntity, formId);
            // Translates a template panel ID with a map also passed to AddPageTable: if Q maps to
            // Q2 it returns Q2; null or unmapped IDs come back unchanged.
            Guid? Panel(Guid? id, Dictionary<Guid, Guid> panels) => id.HasValue && panels.TryGetValue(id.Value, out var panel) ? panel : id;

            // Covers scheme references from all table and edit pages in srcInfo, so a scheme used
            // by another form is still known.
            var schemes = srcInfo.PageTables.Select(x => x.PARAM_SCHEME_ID).Concat(srcInfo.PageEdits.Select(x => x.PARAM_SCHEME_ID)).Where(x => x.HasValue).ToHashSet();
            // Already copied table pages drop out and scheme pages move ahead; the sort is stable,
            // so [X, Y(scheme), Z] becomes [Y, X, Z].
            var tables = srcInfo.PageTables.Where(x => x.PAGE_FORM_ID == form.ID && !existTable.Contains(x.ID)).OrderBy(x => schemes.Contains(x.ID) ? 0 : 1).ToList();
            foreach (var table in tables)
            {
                // The clone keeps the template row in srcInfo apart from what AddPageTable
                // receives; the result is the tenant page ID.
                var newId = AddPageTable(table.DeepCloneObject(), pageFormID, tenantID, savePermPageTable, newSchemes, saveTablePanels, saveTableParams, newTablePanels, saveEditPanels, newEditPanels, saveChartParams, tenantInfo, srcInfo, addEntity);
                // Only scheme pages get a newSchemes entry, from template ID to tenant copy ID.
                if (schemes.Contains(table.ID))
                    newSchemes[table.ID] = newId;
                // Marks the template page so AddTable calls sharing existTable skip it at the
                // filter above.
                existTable.Add(table.ID);
                foreach (var column in srcInfo.Columns.Where(x => x.PAGE_TABLE_ID == table.ID))
                {
                    // Columns are rehomed to the new page and to the copied panel where one
                    // exists; their filters then take columnId, reused or newly made.
                    var columnId = CopyRow(column, tenantID, tenantInfo.Columns, savePermCloumn, addEntity.Columns, x => { x.PAGE_TABLE_ID = newId; x.PAGE_TABLE_PANEL_ID = Panel(x.PAGE_TABLE_PANEL_ID, newTablePanels); });
                    foreach (var filter in srcInfo.ColumnFilters.Where(x => x.COLUMN_ID == column.ID))
                        CopyRow(filter, tenantID, tenantInfo.ColumnFilters, saveColumFilters, addEntity.ColumnFilters, x => x.COLUMN_ID = columnId);
                }
                Buttons(x => x.PAGE_TABLE_ID == table.ID, newId);
            }
            // No existTable check applies here, so edit pages are copied on every call for the
            // form.
            foreach (var edit in srcInfo.PageEdits.Where(x => x.PAGE_FORM_ID == form.ID).ToList())
            {
                var newId = AddPageTable(edit.DeepCloneObject(), pageFormID, tenantID, savePermPageEdit, newSchemes, saveTablePanels, saveTableParams, newTablePanels, saveEditPanels, newEditPanels, saveChartParams, tenantInfo, srcInfo, addEntity);
                foreach (var column in srcInfo.EditColumns.Where(x => x.PAGE_EDIT_ID == edit.ID))
                {
                    var columnId = CopyRow(column, tenantID, tenantInfo.EditColumns, saveEditColumns, addEntity.EditColumns, x => { x.PAGE_EDIT_ID = newId; x.PAGE_EDIT_PANEL_ID = Panel(x.PAGE_EDIT_PANEL_ID, newEditPanels); });
                    // These filters hold both the edit column and the edit page, so both are
                    // rewritten.
                    foreach (var filter in srcInfo.EditColumnFilters.Where(x => x.EDIT_COLUMN_ID == column.ID))
                        CopyRow(filter, tenantID, tenantInfo.EditColumnFilters, saveEditColumnFilters, addEntity.EditColumnFilters, x => { x.EDIT_COLUMN_ID = columnId; x.PAGE_EDIT_ID = newId; });
                    foreach (var map in srcInfo.EditColumnFillMaps.Where(x => x.EDIT_COLUMN_ID == column.ID))
                    {
                        // Clearing Nav_Details keeps template detail rows out of the copy; the
                        // loop below copies them with their own IDs.
                        var mapId = CopyRow(map, tenantID, tenantInfo.EditColumnFillMaps, saveEditColumnFillMaps, addEntity.EditColumnFillMaps, x => { x.EDIT_COLUMN_ID = columnId; x.PAGE_EDIT_ID = newId; x.Nav_Details = null; });
                        // Nulling Nav_EditColumnFillMap keeps a clone of the template map off each
                        // detail copy.
                        foreach (var detail in srcInfo.EditColumnFillMapDs.Where(x => x.EDIT_COLUMN_FILL_MAP_ID == map.ID))
                            CopyRow(detail, tenantID, tenantInfo.EditColumnFillMapDs, saveEditColumnFillMapDs, addEntity.EditColumnFillMapDs, x => { x.EDIT_COLUMN_FILL_MAP_ID = mapId; x.Nav_EditColumnFillMap = null; });
                    }
                }
                Buttons(x => x.PAGE_EDIT_ID == edit.ID, newId);
            }
            foreach (var tree in srcInfo.PageTrees.Where(x => x.PAGE_FORM_ID == form.ID).ToList())
            {
                var newId = AddPageTable(tree.DeepCloneObject(), pageFormID, tenantID, savePermPageTree, newSchemes, saveTablePanels, saveTableParams, newTablePanels, saveEditPanels, newEditPanels, saveChartParams, tenantInfo, srcInfo, addEntity);
                foreach (var column in srcInfo.TreeColumns.Where(x => x.PAGE_TREE_ID == tree.ID))
                    CopyRow(column, tenantID, tenantInfo.TreeColumns, saveTreeColumns, addEntity.TreeColumns, x => x.PAGE_TREE_ID = newId);
            }
            // Chart and custom pages get no child rows here.
            foreach (var chart in srcInfo.PageCharts.Where(x => x.PAGE_FORM_ID == form.ID).ToList())
                AddPageTable(chart.DeepCloneObject(), pageFormID, tenantID, savePermPageChart, newSchemes, saveTablePanels, saveTableParams, newTablePanels, saveEditPanels, newEditPanels, saveChartParams, tenantInfo, srcInfo, addEntity);
            foreach (var custom in srcInfo.PageCustoms.Where(x => x.PAGE_FORM_ID == form.ID).ToList())
                AddPageTable(custom.DeepCloneObject(), pageFormID, tenantID, savePermPageCustom, newSchemes, saveTablePanels, saveTableParams, newTablePanels, saveEditPanels, newEditPanels, saveChartParams, tenantInfo, srcInfo, addEntity);
            // The buttons of a custom form point at the form itself.
            Buttons(x => x.PAGE_CUSTOM_FORM_ID == form.ID, pageFormID, pageFormID.ToString());
            // The form's queries follow once all its pages are done.
            AddQuerys(form, tenantID, pageFormID, srcInfo.FormQuerys, saveFormQuerys, srcInfo.Querys, saveQuerys, tenantInfo, addEntity);
            // A relation only gets its PAGE_FORM_ID changed; other fields stay as in the template.
            foreach (var relation in srcInfo.FormRelations.Where(x => x.PAGE_FORM_ID == form.ID))
                CopyRow(relation, tenantID, tenantInfo.FormRelations, savePermPFFormRelation, addEntity.FormRelations, x => x.PAGE_FORM_ID = pageFormID);
        }

        /// <summary>
        /// Copies one template row for the tenant: the tenant's row whose SRC_ID is the template
        /// row keeps its ID and goes to save, else a new ID and add. Returns the copy's ID.
        /// </summary>
        private static Guid CopyRow<T>(T row, Guid tenantID, List<T> tenantRows, List<T> save, List<T> add, Action<T> relink) where T : MesEntityBase
        {
            // SRC_ID is looked up by name at run time, so T must have it; the casts accept Guid or
            // Guid?.
            var srcId = typeof(T).GetProperty("SRC_ID");
            // Reuse goes to the first tenant row whose SRC_ID is the template ID; a null SRC_ID
            // matches nothing.
            var existing = tenantRows.FirstOrDefault(x => (Guid?)srcId.GetValue(x) == row.ID);
            var copy = row.DeepCloneObject();
            // SRC_ID makes reruns stable: once copy N of template T is among tenantRows, the next
            // copy of T takes ID N and lands in save.
            srcId.SetValue(copy, (Guid?)row.ID);
            copy.ID = existing?.ID ?? Guid.NewGuid();
            copy.ORG_ID = tenantID;
            // relink runs after ID and ORG_ID are set, so it works on the final keys.
            relink(copy);
            (existing != null ? save : add).Add(copy);
            return copy.ID;
        }
    }
}

/*
 * Serves HTTP endpoints for form definitions and everything hung off them: pages, columns,
 * buttons, queries, menus, permissions, user layouts and flow data. Reads go through the base
 * controller's keyword and paging helpers. Deletes gather the ids of a form's edit, table, tree,
 * chart and custom pages first, then remove the dependent rows and the form inside one
 * UnifiedCommit callback. Further endpoints do four jobs: build SQL scripts for forms or entities
 * and return them as text, a stored file or statements run on a supplied connection; clear cached
 * keys from Redis; seed and synchronise organisations; and swap one field between two records
 * through reflection.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// Every endpoint body runs inside SafeExecute or SafeExecuteAsync, or calls a base helper, and
    /// returns a JsonActionResult or PagedActionResult. Data access, commits and error raising come
    /// from AuthorizeApiController, and the services used are resolved on demand from
    /// ServiceLocator.
    /// </summary>
    [RootOrg]
    [Route("api/PF/Form")]
    public class FormController : AuthorizeApiController<T_PF_FORM>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FORM>> Entities([FromBody] KeywordFilter filter)
        {
            // The keyword filter is handed to the base helper unchanged, with null as the first
            // argument. OrderEntities below uses the ordered variant in the same way.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FORM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FORM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FORM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The extra rule is appended to the caller's own filter group before paging, so only
            // rows whose PLATFORM_CATEGORY is not 0 come back. A request without a FilterGroup or
            // Rules list fails here with a null reference.
            pageFilter.FilterGroup.Rules.Add(new FilterRule
            {
                Field = "PLATFORM_CATEGORY",
                Operate = FilterOperate.NotEqual,
                Value = 0
            });
            return WitOrderPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("NWOrderPaged")]
        public PagedActionResult<T_PF_FORM> NWOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the same as OrderPaged except that the excluded category is 1 rather than 0.
            pageFilter.FilterGroup.Rules.Add(new FilterRule
            {
                Field = "PLATFORM_CATEGORY",
                Operate = FilterOperate.NotEqual,
                Value = 1
            });
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Removes one form and its dependent configuration. The id must parse as a Guid: every
            // `new Guid(id)` below throws on a null or malformed value, and that happens before
            // anything is deleted.
            return SafeExecute(() =>
            {
                // Ids from all five page kinds go into one list. The child filters below test
                // membership in this single list, so a column, button or panel row matches
                // whichever page kind its id came from.
                var tableIds = new System.Collections.Generic.List<Guid>();

                // GetEntity yields a single record, so at most one id per page kind is collected
                // here, five ids in total.
                var tableEditobj = GetEntity<T_PF_PAGE_EDIT>(i => i.PAGE_FORM_ID == new Guid(id));
                if (tableEditobj != null)
                    tableIds.Add(tableEditobj.ID);

                var tableTabObj = GetEntity<T_PF_PAGE_TABLE>(i => i.PAGE_FORM_ID == new Guid(id));
                if (tableTabObj != null)
                    tableIds.Add(tableTabObj.ID);

                var tableTreeObj = GetEntity<T_PF_PAGE_TREE>(i => i.PAGE_FORM_ID == new Guid(id));
                if (tableTreeObj != null)
                    tableIds.Add(tableTreeObj.ID);

                var tableChartObj = GetEntity<T_PF_PAGE_CHART>(i => i.PAGE_FORM_ID == new Guid(id));
                if (tableChartObj != null)
                    tableIds.Add(tableChartObj.ID);

                var tableCustomObj = GetEntity<T_PF_PAGE_CUSTOM>(i => i.PAGE_FORM_ID == new Guid(id));
                if (tableCustomObj != null)
                    tableIds.Add(tableCustomObj.ID);

                // Every removal below is issued as a NoCommit call inside one UnifiedCommit
                // callback instead of committing table by table.
                UnifiedCommit(() =>
                {
                    // Nullable foreign keys are coalesced to Guid.Empty so they can be compared
                    // against the Guid list. A row whose key is null is matched only if Guid.Empty
                    // itself were in tableIds.
                    DeleteEntityNoCommit<T_PF_COLUMN>(i => tableIds.Contains(i.PAGE_TABLE_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_PF_EDIT_COLUMN>(i => tableIds.Contains(i.PAGE_EDIT_ID));
                    DeleteEntityNoCommit<T_PF_TREE_COLUMN>(i => tableIds.Contains(i.PAGE_TREE_ID));
                    DeleteEntityNoCommit<T_PF_BTN>(i => tableIds.Contains(i.PAGE_ID ?? Guid.Empty));
                    // Rows that belong to the form directly are matched on the form id rather than
                    // on page ids.
                    DeleteEntityNoCommit<T_PF_FORM_QUERY>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_QUERY>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_PAGE_EDIT>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_PAGE_TABLE>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_PAGE_TREE>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_PAGE_CHART>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_PAGE_CUSTOM>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM>(i => i.PERMISSION_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_EDIT_COLUMN_FILTER>(i => tableIds.Contains(i.PAGE_EDIT_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_PF_PAGE_EDIT_PANEL>(i => tableIds.Contains(i.PAGE_EDIT_ID));
                    // Column filters have no page key of their own, so they are reached through
                    // the Nav_Column navigation to the owning column's PAGE_TABLE_ID.
                    DeleteEntityNoCommit<T_PF_COLUMN_FILTER>(i => tableIds.Contains(i.Nav_Column.PAGE_TABLE_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_PF_PAGE_TABLE_PANEL>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                    DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM>(i => i.PERMISSION_FORM_ID == new Guid(id));
                    // The three menu trees go through TreeDeleteEntityNoCommit rather than the
                    // plain delete, for every menu entry that points at this form.
                    TreeDeleteEntityNoCommit<T_PF_MENU>(i => i.MENU_FORM_ID == new Guid(id));
                    TreeDeleteEntityNoCommit<T_PF_APPMENU>(i => i.MENU_FORM_ID == new Guid(id));
                    TreeDeleteEntityNoCommit<T_PF_CLIENT_MENU>(i => i.MENU_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_PF_TABLE_PARAMS>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                    // The form row itself is removed here, in the middle of the sequence. The
                    // user-customisation, fill-map, permission and flow rows that follow are still
                    // matched through tableIds or the form id.
                    DeleteEntityNoCommit<T_PF_FORM>(i => i.ID == new Guid(id));
                    DeleteEntityNoCommit<T_FM_USER_C_C_TABLE>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                    DeleteEntityNoCommit<T_FM_USER_CUSTOM_CONFIG_H_COL>(i => tableIds.Contains(i.Nav_Column.PAGE_TABLE_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_FM_USER_CUSTOM_CONFIG_H_TAB>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                    DeleteEntityNoCommit<T_FM_USER_C_C_EDIT>(i => tableIds.Contains(i.PAGE_EDIT_ID));
                    DeleteEntityNoCommit<T_FM_USER_C_C_EDIT_COL>(i => tableIds.Contains(i.Nav_EditColumn.PAGE_EDIT_ID));
                    DeleteEntityNoCommit<T_FM_USER_C_C_EDIT_H_COL>(i => tableIds.Contains(i.Nav_EditColumn.PAGE_EDIT_ID));
                    DeleteEntityNoCommit<T_FM_USER_C_C_QUERY>(i => i.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_FIELD>(i => i.Nav_UserCCQuery.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_GROUP>(i => i.Nav_UserCCQuery.PAGE_FORM_ID == new Guid(id));
                    DeleteEntityNoCommit<T_FM_USER_C_C_TABLE>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                    DeleteEntityNoCommit<T_FM_USER_C_C_TABLE_COL>(i => tableIds.Contains(i.Nav_UserCCTable.PAGE_TABLE_ID));
                    DeleteEntityNoCommit<T_PF_EDIT_COLUMN_FILL_MAP>(i => tableIds.Contains(i.PAGE_EDIT_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_PF_EDIT_COLUMN_FILL_MAP_D>(i => tableIds.Contains(i.Nav_EditColumnFillMap.PAGE_EDIT_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_BTN>(i => tableIds.Contains(i.Nav_Btn.PAGE_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_COL>(i => tableIds.Contains(i.Nav_Column.PAGE_TABLE_ID ?? Guid.Empty));
                    DeleteEntityNoCommit<T_PF_FLOW_INSTANCE>(i => i.FrmId == new Guid(id));
                    // Flow history rows are matched through their FlowInstance navigation's FrmId.
                    DeleteEntityNoCommit<T_PF_FLOW_INSTANCE_TRANS_HIS>(i => i.FlowInstance.FrmId == new Guid(id));
                    DeleteEntityNoCommit<T_PF_FLOW_INSTANCE_OPER_HIS>(i => i.FlowInstance.FrmId == new Guid(id));
                    DeleteEntityNoCommit<T_PF_FLOW_SCHEME>(i => i.FrmId == new Guid(id));
                    DeleteEntityNoCommit<T_PF_SYS_LOG>(i => i.LOG_FORM_ID == new Guid(id));
                });
                // The result is a fixed true once the commit callback returns. The number of rows
                // removed is not reported.
                return true;
            });
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FORM entity)
        {
            return SafeExecute(() =>
            {
                // The posted entity is written as is, with none of the navigation handling that
                // FullUpdate does.
                UpdateEntity(entity);
                return true;
            });
        }

        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_FORM entity)
        {
            return SafeExecute(() =>
            {
                // The four home-page collections are kept in locals and then detached from the
                // form. That way UpdateEntityNoCommit writes only the form's own fields, and each
                // collection is saved separately.
                var charts = entity.Nav_HomeCharts;
                var statistics = entity.Nav_HomeStatistics;
                var rankings = entity.Nav_HomeRankings;
                var hmis = entity.Nav_HomeHmis;
                entity.Nav_HomeCharts = null;
                entity.Nav_HomeStatistics = null;
                entity.Nav_HomeRankings = null;
                entity.Nav_HomeHmis = null;

                UnifiedCommit(() =>
                {
                    // A collection that was null in the request is skipped rather than saved as
                    // empty. The collections are saved before the form, inside the same
                    // UnifiedCommit callback.
                    if (charts != null) BantchSaveEntityNoCommit(charts);
                    if (statistics != null) BantchSaveEntityNoCommit(statistics);
                    if (rankings != null) BantchSaveEntityNoCommit(rankings);
                    if (hmis != null) BantchSaveEntityNoCommit(hmis);

                    UpdateEntityNoCommit(entity);
                });

                return true;
            });
        }

        [HttpPost]
        [Route("NWUpdate")]
        public JsonActionResult<bool> NWUpdate([FromBody] T_PF_FORM entity)
        {
            return SafeExecute(() =>
            {
                // The posted PLATFORM_CATEGORY is overwritten with 1 before the update, whatever
                // the client sent.
                entity.PLATFORM_CATEGORY = 1;
                UpdateEntity(entity);
                return true;
            });
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                // Ids arrive comma-separated and empty entries are dropped, so "a,,b" gives two
                // Guids. A malformed entry throws before any query runs. A null or empty string
                // leaves arr null, and the method then returns true without deleting anything.
                var arr = !string.IsNullOrEmpty(ids) ? ids.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(i => new Guid(i)).ToArray() : null;
                // The lookup filter reads only the ID column and sets IgnoreOrgRule, so the page
                // id queries are not narrowed by the base class's organisation rule.
                var baseFilter = new BaseFilter();
                baseFilter.SelectField = new string[] { "ID" };
                baseFilter.IgnoreOrgRule = true;

                if (arr != null && arr.Any())
                {
                    // Unlike Delete, GetEntities collects every page of each kind for each listed
                    // form, not just one per kind.
                    var pageEditIds = GetEntities<T_PF_PAGE_EDIT>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty), baseFilter).Select(i => i.ID).ToArray();
                    var pageTableIds = GetEntities<T_PF_PAGE_TABLE>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty), baseFilter).Select(i => i.ID).ToArray();
                    var pageTreeIds = GetEntities<T_PF_PAGE_TREE>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty), baseFilter).Select(i => i.ID).ToArray();
                    var pageChartIds = GetEntities<T_PF_PAGE_CHART>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty), baseFilter).Select(i => i.ID).ToArray();
                    var pageCustomIds = GetEntities<T_PF_PAGE_CUSTOM>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty), baseFilter).Select(i => i.ID).ToArray();

                    var tableIds = new System.Collections.Generic.List<Guid>();
                    if (pageEditIds != null) tableIds.AddRange(pageEditIds);
                    if (pageTableIds != null) tableIds.AddRange(pageTableIds);
                    if (pageTreeIds != null) tableIds.AddRange(pageTreeIds);
                    if (pageChartIds != null) tableIds.AddRange(pageChartIds);
                    if (pageCustomIds != null) tableIds.AddRange(pageCustomIds);

                    // The sequence of removals matches Delete, with the equality tests replaced by
                    // membership in arr. Nullable form keys are coalesced to Guid.Empty.
                    UnifiedCommit(() =>
                    {
                        DeleteEntityNoCommit<T_PF_COLUMN>(i => tableIds.Contains(i.PAGE_TABLE_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_EDIT_COLUMN>(i => tableIds.Contains(i.PAGE_EDIT_ID));
                        DeleteEntityNoCommit<T_PF_TREE_COLUMN>(i => tableIds.Contains(i.PAGE_TREE_ID));
                        DeleteEntityNoCommit<T_PF_BTN>(i => tableIds.Contains(i.PAGE_ID ?? Guid.Empty));

                        DeleteEntityNoCommit<T_PF_FORM_QUERY>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_QUERY>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_EDIT>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_TABLE>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_TREE>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_CHART>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_CUSTOM>(i => arr.Contains(i.PAGE_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM>(i => arr.Contains(i.PERMISSION_FORM_ID ?? Guid.Empty));

                        DeleteEntityNoCommit<T_PF_EDIT_COLUMN_FILTER>(i => tableIds.Contains(i.PAGE_EDIT_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_EDIT_PANEL>(i => tableIds.Contains(i.PAGE_EDIT_ID));
                        DeleteEntityNoCommit<T_PF_COLUMN_FILTER>(i => tableIds.Contains(i.Nav_Column.PAGE_TABLE_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_PAGE_TABLE_PANEL>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                        DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM>(i => arr.Contains(i.PERMISSION_FORM_ID ?? Guid.Empty));
                        TreeDeleteEntityNoCommit<T_PF_MENU>(i => arr.Contains(i.MENU_FORM_ID ?? Guid.Empty));
                        TreeDeleteEntityNoCommit<T_PF_APPMENU>(i => arr.Contains(i.MENU_FORM_ID ?? Guid.Empty));
                        TreeDeleteEntityNoCommit<T_PF_CLIENT_MENU>(i => arr.Contains(i.MENU_FORM_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_TABLE_PARAMS>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                        // All listed forms are removed together with their dependent rows in the
                        // one commit callback.
                        DeleteEntityNoCommit<T_PF_FORM>(i => arr.Contains(i.ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_TABLE>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                        DeleteEntityNoCommit<T_FM_USER_CUSTOM_CONFIG_H_COL>(i => tableIds.Contains(i.Nav_Column.PAGE_TABLE_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_FM_USER_CUSTOM_CONFIG_H_TAB>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_EDIT>(i => tableIds.Contains(i.PAGE_EDIT_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_EDIT_COL>(i => tableIds.Contains(i.Nav_EditColumn.PAGE_EDIT_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_EDIT_H_COL>(i => tableIds.Contains(i.Nav_EditColumn.PAGE_EDIT_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_QUERY>(i => arr.Contains(i.PAGE_FORM_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_FIELD>(i => arr.Contains(i.Nav_UserCCQuery.PAGE_FORM_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_QUERY_GROUP>(i => arr.Contains(i.Nav_UserCCQuery.PAGE_FORM_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_TABLE>(i => tableIds.Contains(i.PAGE_TABLE_ID));
                        DeleteEntityNoCommit<T_FM_USER_C_C_TABLE_COL>(i => tableIds.Contains(i.Nav_UserCCTable.PAGE_TABLE_ID));
                        DeleteEntityNoCommit<T_PF_EDIT_COLUMN_FILL_MAP>(i => tableIds.Contains(i.PAGE_EDIT_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_EDIT_COLUMN_FILL_MAP_D>(i => tableIds.Contains(i.Nav_EditColumnFillMap.PAGE_EDIT_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_BTN>(i => tableIds.Contains(i.Nav_Btn.PAGE_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_FM_ROLE_MENU_PERM_COL>(i => tableIds.Contains(i.Nav_Column.PAGE_TABLE_ID ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_FLOW_INSTANCE>(i => arr.Contains(i.FrmId ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_FLOW_INSTANCE_TRANS_HIS>(i => arr.Contains(i.FlowInstance.FrmId ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_FLOW_INSTANCE_OPER_HIS>(i => arr.Contains(i.FlowInstance.FrmId ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_FLOW_SCHEME>(i => arr.Contains(i.FrmId ?? Guid.Empty));
                        DeleteEntityNoCommit<T_PF_SYS_LOG>(i => arr.Contains(i.LOG_FORM_ID ?? Guid.Empty));
                    });
                }

                return true;
            });
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FORM> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single form matched by the keyword filter through the base helper.
            return WitEntity(null, filter);
        }

        [HttpPost]
        [Route("GetRedis")]
        public JsonActionResult<T_PF_FORM> GetRedis([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Only the first rule whose Field is "ID" is used, and its value becomes the cache
                // key. A filter with no such rule leaves rule null, so the next line throws.
                var rule = filter.FilterGroup.Rules.FirstOrDefault(i => i.Field == "ID");
                var key = rule.Value.ToString();
                // A missing OrgId is passed to the cache lookup as Guid.Empty.
                return GetEntityByRedis<T_PF_FORM>(key, filter.OrgId ?? Guid.Empty);
            });
        }

        [HttpGet]
        [Route("GetByRedis")]
        public async Task<JsonActionResult<T_PF_FORM>> GetByRedis(string key, Guid orgid)
        {
            // The lambda contains no await. The cache lookup runs synchronously inside the async
            // wrapper.
            return await SafeExecuteAsync(async () =>
            {
                return GetEntityByRedis<T_PF_FORM>(key, orgid);
            });
        }

        [HttpPost]
        [Route("GetSqlsByFormId")]
        public JsonActionResult<string> GetSqlsByFormId([FromBody] KeywordFilter filter)
        {
            // Builds SQL for the selected forms and delivers it in one of three ways: as text, as
            // a stored file or by running it on a target database.
            return SafeExecute(() =>
            {
                var sb = new StringBuilder();
                // Keyword holds comma-separated form ids. Parameters 1 to 11 carry, in order:
                // database type, target org id, config version, SQL kind, time, backup flag,
                // output mode, connection string, stop-on-error flag, config level and
                // '|'-separated form codes.
                var beg = filter.Keyword;
                var dbType = LibUtils.ToInt(filter.Parameter1);
                var dstOrgId = filter.Parameter2;
                var configVersion = LibUtils.ToDecimal(filter.Parameter3);
                var sqlType = LibUtils.ToInt(filter.Parameter4);
                var time = LibUtils.ToDateTime(filter.Parameter5);
                var isDataBackUp = LibUtils.ToBoolean(filter.Parameter6);
                var sqlSaveToType = ((PFFormConfigSqlTypeEnum)LibUtils.ToInt(filter.Parameter7));
                var connString = LibUtils.ToString(filter.Parameter8);
                var isStopOnError = LibUtils.ToBoolean(filter.Parameter9);

                // A database type of 0 stands for SqlServer, and any other number is cast to
                // DataBaseType directly. The same mapping is repeated wherever dbType is used
                // below.
                var databaseTypeEnum = (DataBaseType)(dbType == 0 ? (int)DataBaseType.SqlServer : dbType);

                var configLevel = LibUtils.ToInt(filter.Parameter10);

                var formCodes = filter.Parameter11;

                // Running the SQL directly needs a connection string, and it refuses the TEXT kind
                // of SQL. Both checks throw before any SQL is generated.
                if (sqlSaveToType == PFFormConfigSqlTypeEnum.EXEDB)
                {
                    if (string.IsNullOrEmpty(connString))
                        throw new Exception("请设置连接字符串");

                    if (sqlType == (int)PFSqlTypeEnum.TEXT)
                        throw new Exception("不支持插入和更新的语法类型");
                }

                var beginArr = string.IsNullOrEmpty(beg) ? new List<Guid>() : beg.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                // Each code must match exactly one form. For example, "A|B" with forms A and B
                // found passes (2 equals 2). "A|A" finds one form for two codes, and a code with
                // no form lowers the found count, so either one throws.
                if (!string.IsNullOrEmpty(formCodes))
                {
                    var listFormCodes = formCodes.Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
                    var forms = GetEntities<T_PF_FORM>(e => listFormCodes.Contains(e.CODE));
                    if (forms == null || listFormCodes.Count != forms.Count())
                    {
                        throw new Exception("请检查表单编号（表单编号不能重复、编号必须存在）");
                    }
                    // Ids found by code are appended after the ids given in Keyword.
                    foreach (var item in forms)
                    {
                        beginArr.Add(item.ID);
                    }
                }

                var formService = ServiceLocator.Instance.GetService<IPFFormService>();
                // OrgId.Value throws when the request has no OrgId. The service returns one SQL
                // string per list entry.
                var ret = formService.GetSqlsByFormId(filter.OrgId.Value, beginArr, dstOrgId, configVersion, (DataBaseType)(dbType == 0 ? (int)DataBaseType.SqlServer : dbType), sqlType, time, isDataBackUp, configLevel);

                // Backup mode replaces ret with a list that begins with the current organisation's
                // own SQL. The form SQL follows, then the seed users, roles and links, base
                // configs, the three menu trees and code rules, all read with ShowMyOwn for the
                // request's organisation.
                if (isDataBackUp)
                {
                    var tempList = new List<string>();

                    var app = GetEntity<T_FM_ORGANIZATION>(filter.OrgId.ToString());
                    formService.GetSqlByObject(databaseTypeEnum, app, tempList, dstOrgId, sqlType);

                    if (ret != null && ret.Any())
                        tempList.AddRange(ret);

                    // The Admin/System code test and the ROLE_TYPE 99 test match the users and
                    // roles that SynchFormConfigByOrg creates for a new organisation.
                    var users = GetEntities<T_FM_USER>(t => t.CODE.Contains("Admin") || t.CODE.Contains("System"), new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    users.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });
                    var roles = GetEntities<T_FM_ROLE>(t => t.ROLE_TYPE == 99, new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    roles.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });

                    var userIds = users.Select(t => t.ID).ToList();
                    var roleIds = roles.Select(t => t.ID).ToList();

                    // Only links whose user and role are both among the rows selected above are
                    // exported.
                    var userRoles = GetEntities<T_FM_USER_BELONG_ROLE>(t => userIds.Contains(t.USER_ID) && roleIds.Contains(t.BELONG_ROLE_ID), new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    userRoles.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });

                    var baseConfigs = GetEntities<T_FM_BASE_CONFIG>(null, new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    baseConfigs.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });

                    var menus = GetEntities<T_PF_MENU>(null, new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    menus.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });
                    var appmenus = GetEntities<T_PF_APPMENU>(null, new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    appmenus.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });
                    var clientmenus = GetEntities<T_PF_CLIENT_MENU>(null, new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    clientmenus.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });

                    var codeRules = GetEntities<T_PF_CODE_RULE>(null, new BaseFilter(filter.OrgId, FilterOrgTypeEnum.ShowMyOwn)).ToList();
                    codeRules.ForEach(t => { formService.GetSqlByObject(databaseTypeEnum, t, tempList, dstOrgId, sqlType); });

                    ret = tempList;
                }

                if (ret != null && ret.Any())
                {
                    // TEXT and FILE both join the statements with line breaks. For an Oracle
                    // target, TEXT kind and TEXT mode, the script is wrapped in begin … end; and
                    // FILE output never gets that wrapper.
                    if (sqlSaveToType == PFFormConfigSqlTypeEnum.TEXT || sqlSaveToType == PFFormConfigSqlTypeEnum.FILE)
                    {
                        var dataBaseType = (DataBaseType)(dbType == 0 ? (int)DataBaseType.SqlServer : dbType);
                        if (dataBaseType == DataBaseType.Oracle && sqlType == (int)PFSqlTypeEnum.TEXT && sqlSaveToType == PFFormConfigSqlTypeEnum.TEXT)
                            sb.AppendLine("begin");

                        ret.ForEach(t =>
                        {
                            sb.AppendLine(t);
                        });

                        if (dataBaseType == DataBaseType.Oracle && sqlType == (int)PFSqlTypeEnum.TEXT && sqlSaveToType == PFFormConfigSqlTypeEnum.TEXT)
                            sb.Append("end;");

                        // The script is stored as a temporary T_PF_FILE of UTF-8 bytes, named
                        // "config_" plus the local time to the second plus ".sql". The caller
                        // receives a relative download path built from the new file's ID.
                        if (sqlSaveToType == PFFormConfigSqlTypeEnum.FILE)
                        {
                            var f = new T_PF_FILE();
                            f.FILE_NAME = "config_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".sql";
                            f.FILE_TYPE = "application/octet-stream";
                            f.FILE_DATA = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                            f.ORG_ID = filter.OrgId;
                            f.IS_TEMPORARY_FILE = true;
                            AddEntity(f);

                            return "PF/File/GetFile?id=" + f.ID;
                        }

                        return sb.ToString();
                    }

                    // Each generated entry is run as a separate command on the supplied
                    // connection. Failures are collected instead of stopping the request.
                    if (sqlSaveToType == PFFormConfigSqlTypeEnum.EXEDB)
                    {
                        var msg = new StringBuilder();

                        bool flag = false;

                        foreach (var item in ret)
                        {
                            // flag turns true after the first failure. With stop-on-error set, the
                            // loop ends before the next entry; without it, every entry is tried
                            // and every error is reported.
                            if (flag && isStopOnError)
                            {
                                break;
                            }

                            // Only the text before the first ';' is executed. For example, "INSERT
                            // ...;" runs as "INSERT ...". An entry made only of semicolons yields
                            // no parts and is skipped.
                            var arrTemp = item.Split(';', StringSplitOptions.RemoveEmptyEntries);
                            if (!arrTemp.Any())
                                continue;

                            try
                            {
                                ExecuteNonQueryByConn<T_PF_FORM>(databaseTypeEnum, connString, System.Data.CommandType.Text, arrTemp[0]);
                            }
                            catch (Exception ex)
                            {
                                msg.AppendLine("执行语法" + item + "发生错误，详情 ：" + ex.Message);
                                flag = true;
                            }
                        }

                        // If any entry failed, the joined error lines are returned in place of the
                        // success message.
                        if (msg.Length > 0)
                        {
                            return msg.ToString();
                        }

                        return "执行成功";
                    }
                }

                // An empty string is returned when no SQL was generated or when the output mode
                // matches none of the three cases.
                return string.Empty;
            });
        }

        [HttpPost]
        [Route("GetSqlsByEntityName")]
        public JsonActionResult<string> GetSqlsByEntityName([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var sb = new StringBuilder();

                // Keyword names the entity table whose rows are turned into SQL, and an empty
                // value throws.
                if (string.IsNullOrEmpty(filter.Keyword))
                    throw new Exception("请选择实体表");

                // An empty Parameter1 becomes 0 and so maps to SqlServer. Parameter2 is the target
                // org id and Parameter3 the SQL kind.
                var dbType = string.IsNullOrEmpty(filter.Parameter1) ? 0 : LibUtils.ToInt(filter.Parameter1);
                var dstOrgId = filter.Parameter2;
                var sqlType = LibUtils.ToInt(filter.Parameter3);

                var formService = ServiceLocator.Instance.GetService<IPFFormService>();

                var ret = formService.GetSqlByEntity((DataBaseType)(dbType == 0 ? (int)DataBaseType.SqlServer : dbType), filter.OrgId.Value, filter.Keyword, dstOrgId, sqlType);

                if (ret != null && ret.Any())
                {
                    var dataBaseType = (DataBaseType)(dbType == 0 ? (int)DataBaseType.SqlServer : dbType);
                    // As in GetSqlsByFormId, Oracle with the TEXT kind gets the begin … end;
                    // wrapper. This endpoint only returns text.
                    if (dataBaseType == DataBaseType.Oracle && sqlType == (int)PFSqlTypeEnum.TEXT)
                        sb.AppendLine("begin");

                    ret.ForEach(t =>
                    {
                        sb.AppendLine(t);
                    });

                    if (dataBaseType == DataBaseType.Oracle && sqlType == (int)PFSqlTypeEnum.TEXT)
                        sb.Append("end;");
                }

                return sb.ToString();
            });
        }

        [HttpPost]
        [Route("ClearFromRedis")]
        public JsonActionResult<bool> ClearFormRedis([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Each prefix becomes a substring pattern. A shorter prefix such as "T_FM_ROLE_"
                // also matches keys that the longer role prefixes match, so one key can be
                // collected more than once.
                var prefixs = new System.Collections.Generic.List<string>
                {
                    "T_FM_ENUM_ITEM_",
                    "T_FM_ROLE_",
                    "T_FM_ROLE_MENU_PERM_",
                    "T_FM_ROLE_GROUP",
                    "T_FM_ROLE_GROUP_BELONG_ROLE_",
                    "T_FM_ROLE_MENU_PERM_",
                    "T_PF_BTN_",
                    "T_PF_COLUMN_",
                    "T_PF_EDIT_COLUMN_",
                    "T_PF_FORM_",
                    "T_PF_MENU_",
                    "T_PF_PAGE_EDIT_",
                    "T_PF_PAGE_TABLE_",
                    "T_PF_PARAM_ITEM_",
                    "T_PF_PARAM_SCHEME_",
                    "T_PF_QUERY_",
                    "opt_grouplist_",
                    "opt_list_",
                    "sort_",
                    "PAGE_EDIT_",
                    "PAGE_TABLE_",
                    "PAGE_TREE_",
                    "TABLE_PAGE_TABLES_",
                    "TABLE_USER_CONFIG_",
                    "USER_CUSTOM_CONFIG_",
                    "SEARCH_CONFIG_",
                    "{T_PF_FORM}",
                };

                var keys = new List<string>();

                // KEYS is issued once per prefix, and each call scans the whole keyspace of the
                // server behind the client.
                var client = CsRedisManager.GetClient();
                foreach (var pf in prefixs)
                {
                    var rkeys = client.Keys("*" + pf + "*");
                    if (rkeys != null && rkeys.Any())
                        keys.AddRange(rkeys);
                }

                // All collected keys are removed in one Del call, and that call is skipped when
                // nothing matched.
                if (keys.Any())
                    CsRedisManager.GetClient().Del(keys.ToArray());

                return true;
            });
        }

        [HttpPost]
        [Route("InitOrgBySrcOrg")]
        public JsonActionResult<bool> InitOrgBySrcOrg([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword is the source organisation's code and Parameter1 the target org id text.
                // The request's own organisation is loaded only to pass its CODE, so an unknown
                // OrgId leaves app null and the service call throws.
                var srcOrgCode = filter.Keyword;
                var dstOrgId = filter.Parameter1;

                var app = GetEntity<T_FM_ORGANIZATION>(filter.OrgId.ToString());

                var formService = ServiceLocator.Instance.GetService<IPFFormService>();
                formService.InitOrgBySrcOrg(app.CODE, srcOrgCode, dstOrgId);

                return true;
            });
        }

        /// <summary>
        /// Gives each destination organisation without a base config a copy of the source
        /// organisation's config. Nothing happens when the source has none.
        /// </summary>
        private void DoSysBaseConfig(Guid srcOrgId, List<Guid> destOrgIds)
        {
            var orgIds = new List<Guid>();
            orgIds.Add(srcOrgId);
            orgIds.AddRange(destOrgIds);

            // The source's and all destinations' configs are loaded in one query, and each
            // destination is then checked against that list in memory.
            var baseConfigs = GetEntities<T_FM_BASE_CONFIG>(t => orgIds.Contains(t.ORG_ID ?? Guid.Empty), new BaseFilter()).ToList();
            var srcBaseConfig = baseConfigs.FirstOrDefault(t => t.ORG_ID == srcOrgId);
            if (srcBaseConfig != null)
            {
                var addBaseConfigs = new List<T_FM_BASE_CONFIG>();
                destOrgIds.ForEach(t =>
                {
                    // A destination that already has a config is left untouched.
                    var config = baseConfigs.FirstOrDefault(t1 => t1.ORG_ID == t);
                    if (config != null)
                        return;

                    var org = GetEntity<T_FM_ORGANIZATION>(t.ToString());

                    config = new T_FM_BASE_CONFIG();
                    // CODE, NAME and LOGO_ID of the fresh object are kept before the copy and
                    // restored after it. Those three fields and ORG_ID are therefore not taken
                    // from the source config.
                    var code = config.CODE;
                    var name = config.NAME;
                    var logoId = config.LOGO_ID;

                    CopyUtils.CopyObject(config, srcBaseConfig);
                    config.ORG_ID = t;
                    config.CODE = code;
                    config.NAME = name;
                    config.LOGO_ID = logoId;
                    addBaseConfigs.Add(config);
                });

                // The new configs are added in one batch call, outside any UnifiedCommit callback.
                if (addBaseConfigs.Any())
                    BantchAddEntity(addBaseConfigs);
            }
        }

        [HttpPost]
        [Route("SynchFormConfigByOrg")]
        public JsonActionResult<bool> SynchFormConfigByOrg([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword is the source org id, Parameter1 comma-separated destination ids,
                // Parameter2 the start time and Parameter3 whether to initialise rather than
                // synchronise.
                var srcOrgId = filter.Keyword;
                var dstOrgId = filter.Parameter1;
                var configVersion = LibUtils.ToDateTime(filter.Parameter2);
                var initOrg = LibUtils.ToBoolean(filter.Parameter3);

                if (string.IsNullOrEmpty(srcOrgId))
                    throw new Exception("来源组织不允许为空");

                if (string.IsNullOrEmpty(dstOrgId))
                    throw new Exception("目标组织列表不允许为空");

                // The start time is required only for synchronisation. Initialisation may pass it
                // as null.
                if (!initOrg && !configVersion.HasValue)
                    throw new Exception("请填写开始时间");

                var destOrgIds = dstOrgId.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                var formService = ServiceLocator.Instance.GetService<IPFFormService>();
                if (initOrg)
                {
                    List<T_FM_USER> users = new List<T_FM_USER>();
                    List<T_FM_ROLE> roles = new List<T_FM_ROLE>();
                    List<T_FM_USER_BELONG_ROLE> userRoles = new List<T_FM_USER_BELONG_ROLE>();

                    var destOrgs = GetEntities<T_FM_ORGANIZATION>(t => destOrgIds.Contains(t.ID), new BaseFilter()).ToList();

                    // Seeding happens only for a destination that has no users at all. An
                    // organisation with code X, for example, gets users XAdmin and XSystem and
                    // roles XAdmin, XClientAdmin and XAppAdmin, with ROLE_TYPE 99 and
                    // PLATFORM_TYPE 0, 1 and 2.
                    foreach (var destOrg in destOrgs)
                    {
                        var isExistUser = GetEntities<T_FM_USER>(t => t.ORG_ID == destOrg.ID, new BaseFilter()).Any();
                        if (isExistUser == false)
                        {
                            var u1 = new T_FM_USER();
                            u1.CODE = destOrg.CODE + "Admin";
                            u1.NAME = destOrg.CODE + "Admin";
                            u1.ORG_ID = destOrg.ID;
                            // Both seeded users receive the same fixed PASSWORD value.
                            u1.PASSWORD = "E1786865F3D7024B76DFD51F520D51DF";

                            users.Add(u1);

                            var u2 = new T_FM_USER();
                            u2.CODE = destOrg.CODE + "System";
                            u2.NAME = destOrg.CODE + "System";
                            u2.ORG_ID = destOrg.ID;
                            u2.PASSWORD = "E1786865F3D7024B76DFD51F520D51DF";

                            users.Add(u2);

                            var r1 = new T_FM_ROLE();
                            r1.CODE = destOrg.CODE + "Admin";
                            r1.NAME = destOrg.CODE + "Admin";
                            r1.ORG_ID = destOrg.ID;
                            r1.ROLE_TYPE = 99;
                            r1.PLATFORM_TYPE = 0;
                            roles.Add(r1);

                            var r2 = new T_FM_ROLE();
                            r2.CODE = destOrg.CODE + "ClientAdmin";
                            r2.NAME = destOrg.CODE + "ClientAdmin";
                            r2.ORG_ID = destOrg.ID;
                            r2.ROLE_TYPE = 99;
                            r2.PLATFORM_TYPE = 1;
                            roles.Add(r2);

                            var r3 = new T_FM_ROLE();
                            r3.CODE = destOrg.CODE + "AppAdmin";
                            r3.NAME = destOrg.CODE + "AppAdmin";
                            r3.ORG_ID = destOrg.ID;
                            r3.ROLE_TYPE = 99;
                            r3.PLATFORM_TYPE = 2;
                            roles.Add(r3);

                            var ur1 = new T_FM_USER_BELONG_ROLE();
                            // The links are built from the ID values already on the new user and
                            // role objects, before any of them is added. Only the Admin user is
                            // linked, to all three roles, and the System user gets no role.
                            ur1.USER_ID = u1.ID;
                            ur1.BELONG_ROLE_ID = r1.ID;
                            ur1.ORG_ID = destOrg.ID;
                            userRoles.Add(ur1);

                            var ur2 = new T_FM_USER_BELONG_ROLE();
                            ur2.USER_ID = u1.ID;
                            ur2.BELONG_ROLE_ID = r2.ID;
                            ur2.ORG_ID = destOrg.ID;
                            userRoles.Add(ur2);

                            var ur3 = new T_FM_USER_BELONG_ROLE();
                            ur3.USER_ID = u1.ID;
                            ur3.BELONG_ROLE_ID = r3.ID;
                            ur3.ORG_ID = destOrg.ID;
                            userRoles.Add(ur3);
                        }
                    }

                    // Users and roles are added before the links, inside one commit callback. An
                    // empty list is skipped.
                    UnifiedCommit(() =>
                    {
                        if (users.Any())
                        {
                            BantchAddEntityNoCommit(users);
                        }
                        if (roles.Any())
                        {
                            BantchAddEntityNoCommit(roles);
                        }
                        if (userRoles.Any())
                        {
                            BantchAddEntityNoCommit(userRoles);
                        }
                    });

                    // Form configuration is copied only after the seed accounts have been added.
                    formService.InitOrgByOrg(new Guid(srcOrgId), destOrgIds, configVersion);
                }
                else
                    formService.SynchFormConfigByOrg(new Guid(srcOrgId), destOrgIds, configVersion);

                // The base config copy runs after both the initialise path and the synchronise
                // path.
                DoSysBaseConfig(new Guid(srcOrgId), destOrgIds);

                return true;
            });
        }

        [HttpPost]
        [Route("ExcuteSqlAndGetResult")]
        public JsonActionResult<ExecuteSqlResult> ExcuteSqlAndGetResult([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The statement text in Keyword is passed to the service as is, and its result
                // object is returned to the caller.
                if (string.IsNullOrEmpty(filter.Keyword))
                    throw new Exception("语法不允许为空");

                var formService = ServiceLocator.Instance.GetService<IPFFormService>();

                return formService.ExcuteSqlAndGetResult(filter.Keyword);
            });
        }

        [HttpPost]
        [Route("InitFormConfigByName")]
        public JsonActionResult<bool> InitFormConfigByName([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword is the source org code. Parameters 1 to 6 carry the source org id, init
                // type, destination org id, contains text, not-contains text and a flag.
                var srcOrgCode = filter.Keyword;
                var srcOrgId = LibUtils.ToGuid(filter.Parameter1);

                var initType = (PFInitFormConfigTypeEnum)LibUtils.ToInt(filter.Parameter2);
                var destOrgId = LibUtils.ToGuid(filter.Parameter3);

                var contains = LibUtils.ToString(filter.Parameter4);
                var notContains = LibUtils.ToString(filter.Parameter5);
                var bool2 = false;
                // The flag stays false unless Parameter6 parses as a boolean. An unparsable value
                // also gives false.
                if (!string.IsNullOrEmpty(filter.Parameter6))
                    bool.TryParse(filter.Parameter6, out bool2);

                var entityoperateserivce = ServiceLocator.Instance.GetService<IEntityOperateService>();
                entityoperateserivce.InitFormConfigByName(filter.OrgId.Value, srcOrgCode, srcOrgId, initType, destOrgId, contains, notContains, bool2);

                return true;
            });
        }

        [HttpPost]
        [Route("ChangeNum")]
        public JsonActionResult<bool> ChangeNum([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Swaps the value of one property between two records of the entity type named in
                // Keyword. Parameter1 and Parameter2 are the record ids and Parameter3 the
                // property name. A missing input is reported through ThrowError with an error
                // code.
                if (string.IsNullOrEmpty(filter.Parameter1) || string.IsNullOrEmpty(filter.Parameter2) ||
                    string.IsNullOrEmpty(filter.Parameter3) || string.IsNullOrEmpty(filter.Keyword))
                    ThrowError("020005");

                var type = ReflectHelper.FindTypeInCurrentDomain(filter.Keyword);
                if (type == null)
                    ThrowError("020006", filter.Keyword);

                var p1 = filter.Parameter1;
                var p2 = filter.Parameter2;

                // The private generic helpers below are found by reflection. They are then closed
                // over the runtime type, because the entity type is only known as a string.
                var method = GetType().GetMethod("GetObjEntity", System.Reflection.BindingFlags.Static
                                                                 | System.Reflection.BindingFlags.Instance
                                                                 | System.Reflection.BindingFlags.NonPublic);
                var obj1 = method?.MakeGenericMethod(type).Invoke(this, new object[] { p1 });
                var obj2 = method?.MakeGenericMethod(type).Invoke(this, new object[] { p2 });

                if (obj1 == null || obj2 == null)
                    ThrowError("020007");

                var f = filter.Parameter3;
                // Key and timestamp fields are refused, as is any name with a '.' after its first
                // character, such as "Nav_X.NUM".
                if (f == "ID" || f == "CREATE_TIME" || f == "MODIFY_TIME" || f.IndexOf('.') > 0)
                    ThrowError("020008", f);

                var prop = type.GetProperty(f);
                if (prop == null)
                    ThrowError("020009", f);

                // The old value of the first record is kept in temp before it is overwritten. For
                // example, NUM values 1 and 2 become 2 and 1.
                var temp = prop.GetValue(obj1);

                prop.SetValue(obj1, prop.GetValue(obj2));
                prop.SetValue(obj2, temp);

                var update = GetType().GetMethod("UpdateObjEntity", System.Reflection.BindingFlags.Static
                                                                 | System.Reflection.BindingFlags.Instance
                                                                 | System.Reflection.BindingFlags.NonPublic);

                // Each record is updated separately and only for the named field. The two updates
                // do not share a UnifiedCommit callback.
                update.MakeGenericMethod(type).Invoke(this, new object[] { obj1, f });
                update.MakeGenericMethod(type).Invoke(this, new object[] { obj2, f });

                return true;
            });
        }

        /// <summary>
        /// Generic bridge used by ChangeNum through reflection so GetEntity can be called with a
        /// type known only at runtime.
        /// </summary>
        private T GetObjEntity<T>(string id) where T : MesEntityBase, new()
        {
            return GetEntity<T>(id);
        }

        /// <summary>
        /// Updates only the field named in updateField and passes the base method's boolean result
        /// back to the caller.
        /// </summary>
        private bool UpdateObjEntity<T>(T entity, string updateField) where T : MesEntityBase, new()
        {
            return UpdateEntity(entity, updateField);
        }
    }
}

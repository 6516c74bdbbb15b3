/*
 * Serves T_FM_USER_CUSTOM_CONFIG_H_TAB records under api/FM/UserCustomConfigHTab through the same
 * thin wrappers over inherited Wit-prefixed helpers, and adds SaveHiddenTableConfig, which syncs
 * one user's stored column list for one page table. That action walks a three-level chain: it
 * finds or creates the user's T_FM_USER_CUSTOM_CONFIG, then finds or creates the H_TAB row for the
 * table beneath it, then compares the stored H_COL rows with the posted column ids. Rows whose
 * column is no longer listed are deleted, and listed ids with no row get new rows. Each level
 * reads its parent's ID from the level above, so these steps must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 控制器
    /// </summary>
    [Route("api/FM/UserCustomConfigHTab")]
    [RootOrg]
    public class UserCustomConfigHTabController : AuthorizeApiController<T_FM_USER_CUSTOM_CONFIG_H_TAB>
    {
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_CUSTOM_CONFIG_H_TAB>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the helper's first argument and forwards the posted filter untouched.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_CUSTOM_CONFIG_H_TAB>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Ordered variant of Entities with the same arguments.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页列表查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_USER_CUSTOM_CONFIG_H_TAB> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged query that takes a KeywordPageFilter and returns a PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页列表查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_CUSTOM_CONFIG_H_TAB> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered variant of Paged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除一个实体，传入关键词Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string of a GET request and is passed on unparsed.
            return WitDelete(id);
        }

        /// <summary>
        /// 更新某一个实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_CUSTOM_CONFIG_H_TAB entity)
        {
            // The entity is bound from the JSON body and handed on as is.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 强制删除一个或多个实体，传入关键词Id（可多选，通过','号分割每个ID）
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single comma-separated string that is handed on without being split here.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 单实体获取，传入关键词Id
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_USER_CUSTOM_CONFIG_H_TAB> Get([FromBody] KeywordFilter filter)
        {
            // Single-entity lookup with null as the first argument.
            return WitEntity(null, filter);
        }

        /// <summary>
        /// 保存动态隐列表列配置
        /// </summary>
        /// <param name="userId">filter中的关键词用户ID</param>
        /// <param name="pageTableId">filter中的参数1页面表格Id</param>
        /// <param name="columnIds">filter中的参数2已显示的字段列表Id，逗号分隔</param>
        [HttpPost, Route("SaveHiddenTableConfig")]
        public JsonActionResult<bool> SaveHiddenTableConfig([FromBody] KeywordFilter filter)
        {
            // The whole sync runs inside SafeExecute, and the lambda's true becomes the action's
            // result.
            return SafeExecute(() =>
            {
                // The generic filter slots are reused: Keyword carries the user id, Parameter1 the
                // page table id and Parameter2 the comma-separated column ids.
                string userId = filter.Keyword;
                string pageTableId = filter.Parameter1;
                string columnIds = filter.Parameter2;

                // Both ids are required and are later parsed with new Guid, so a non-empty value
                // that is not a Guid throws a FormatException at the first parse.
                if (string.IsNullOrEmpty(userId))
                    throw new Exception("用户ID不允许为空");
                if (string.IsNullOrEmpty(pageTableId))
                    throw new Exception("表ID不允许为空");

                // The lookup matches on USER_ID alone, not on OrgId, and a new config is created
                // only when none exists for that user.
                T_FM_USER_CUSTOM_CONFIG customConfig = GetEntity<T_FM_USER_CUSTOM_CONFIG>(t => t.USER_ID == new Guid(userId));
                if (customConfig == null)
                {
                    customConfig = new T_FM_USER_CUSTOM_CONFIG();
                    customConfig.ORG_ID = filter.OrgId;
                    customConfig.USER_ID = new Guid(userId);

                    AddEntity<T_FM_USER_CUSTOM_CONFIG>(customConfig);
                }

                // The tab row is keyed by the pair of parent config ID and page table, so each
                // user gets at most one new tab row per table from this path.
                T_FM_USER_CUSTOM_CONFIG_H_TAB customConfigHTab = GetEntity<T_FM_USER_CUSTOM_CONFIG_H_TAB>(t =>
                    t.USER_CUSTOM_CONFIG_ID == customConfig.ID
                    && t.PAGE_TABLE_ID == new Guid(pageTableId));
                if (customConfigHTab == null)
                {
                    customConfigHTab = new T_FM_USER_CUSTOM_CONFIG_H_TAB();
                    customConfigHTab.ORG_ID = filter.OrgId;
                    customConfigHTab.PAGE_TABLE_ID = new Guid(pageTableId);
                    customConfigHTab.USER_CUSTOM_CONFIG_ID = customConfig.ID;

                    AddEntity<T_FM_USER_CUSTOM_CONFIG_H_TAB>(customConfigHTab);
                }

                // Changes are gathered first and written afterwards, so the comparison below sees
                // only the rows stored before this call.
                List<Guid> deleteIds = new List<Guid>();
                List<T_FM_USER_CUSTOM_CONFIG_H_COL> addEntities = new List<T_FM_USER_CUSTOM_CONFIG_H_COL>();

                // Loads every stored column row for this tab, and these rows are the baseline for
                // the diff.
                List<T_FM_USER_CUSTOM_CONFIG_H_COL> oldColumns = GetEntities<T_FM_USER_CUSTOM_CONFIG_H_COL>(t => t.USER_CUSTOM_CONFIG_H_TAB_ID == customConfigHTab.ID, new BaseFilter()).ToList();
                //数据库已存在的数据，如果字段未被选中，则更新为删除
                string[] newColumnIdSplits = string.IsNullOrEmpty(columnIds) ? null : columnIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Example: stored columns A and B with posted "B,C" marks A for deletion, keeps B
                // and adds C. An empty Parameter2 leaves newColumnIdSplits null, so every stored
                // row is deleted and nothing is added.
                if (oldColumns != null && oldColumns.Any())
                {
                    foreach (T_FM_USER_CUSTOM_CONFIG_H_COL oldColumn in oldColumns)
                    {
                        // The match uses Guid.ToString(), which gives the lowercase hyphenated
                        // form, so a posted id in another format, such as upper case, does not
                        // match its stored column.
                        if (newColumnIdSplits == null || !newColumnIdSplits.Contains(oldColumn.COLUMN_ID.ToString()))
                            deleteIds.Add(oldColumn.ID);
                    }
                }
                // Empty entries from stray commas such as "B,,C" were already dropped by
                // RemoveEmptyEntries.
                if (newColumnIdSplits != null && newColumnIdSplits.Length > 0)
                {
                    foreach (string item in newColumnIdSplits)
                    {
                        // Posted ids are checked only against stored rows and not against each
                        // other, so an id listed twice that is not yet stored gets two new rows.
                        if (oldColumns == null || !oldColumns.Any(t => t.COLUMN_ID.ToString() == item))
                        {
                            T_FM_USER_CUSTOM_CONFIG_H_COL addEntity = new T_FM_USER_CUSTOM_CONFIG_H_COL();
                            addEntity.ORG_ID = filter.OrgId;
                            addEntity.USER_CUSTOM_CONFIG_H_TAB_ID = customConfigHTab.ID;
                            // new Guid throws here if a posted column id is not a valid Guid,
                            // after the config and tab rows may already have been added.
                            addEntity.COLUMN_ID = new Guid(item);
                            addEntities.Add(addEntity);
                        }
                    }
                }

                // Deletion runs only when something was marked, removing the marked rows by their
                // own ID, not by COLUMN_ID.
                if (deleteIds.Any())
                    DeleteEntity<T_FM_USER_CUSTOM_CONFIG_H_COL>(t => deleteIds.Contains(t.ID));
                // New column rows are inserted together in one batch call.
                if (addEntities.Any())
                    BantchAddEntity<T_FM_USER_CUSTOM_CONFIG_H_COL>(addEntities);

                // The action returns true whenever the steps above finish without throwing, even
                // when nothing changed.
                return true;
            });
        }
    }
}

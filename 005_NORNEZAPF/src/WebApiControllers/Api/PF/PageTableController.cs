/*
 * Serves the HTTP API for table-page configuration records: the list, paging, tree and
 * single-record reads go straight to the base controller's Wit helpers, while the write and
 * model-building endpoints are written out here. Update, Delete and BatchDelete change a page
 * table and the rows that depend on it, and each calls IPFFormService.CreateFormConfigVersion with
 * PFTableEdit. GetTablePageConfigInfo, GetTablePageTables and GetUserCustomConfigInfo assemble a
 * model from several related entity sets, mostly loaded through GetEntitiesByRedis keyed on a
 * parent ID, and store it in Redis under a key built from the request IDs and the organization.
 * The RedisFormConfig app setting only decides whether those endpoints read an existing entry;
 * they write the entry either way. The two per-user save endpoints delete the USER_CUSTOM_CONFIG_
 * key that GetUserCustomConfigInfo fills, so the next read rebuilds it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.IServices;
using StackExchange.Redis;
using NORNEZA.BaseData.Domain.ApiModel;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 表格页面信息控制器
    /// </summary>
    [Route("api/PF/PageTable")]
    [RootOrg]
    public class PageTableController : AuthorizeTreeApiController<T_PF_PAGE_TABLE>
    {
        /// <summary>
        ///  表格页面信息数据
        /// </summary>
        /// <param name="filter">查询参数</param>
        /// <returns></returns>
        /// <remarks>
        /// 调用示例：
        /// 地址 /api/PF/PageTable/Entities POST
        /// 成功响应示列
        ///    [
        ///      {
        ///        "id": "d7058636-4d63-4e53-8f13-eaf395575b4b",  //ID
        ///        "createdUserId": null,  //创建人ID
        ///        "createdUserName": null,  //创建人名称
        ///        "createdTime": "2021-07-18T12:57:47.225772",  //创建时间
        ///        "updatedUserId": null, //修改人
        ///        "updatedUserName": null, //修改人名称
        ///        "updatedTime": null, //修改时间
        ///        "deletedUserId": null, //删除人
        ///        "deletedUserName": null,  //删除人名称
        ///        "deletedTime": null,   //删除时间
        ///        "parentId": null,  //父ID
        ///        "num": 0,   //序号
        ///        "numPath": null, //序号路径
        ///        "isEnabled": true,    //是否启用
        ///        "isDeleted": false,  //是否已经删除
        ///        "remark": null,   //备注
        ///        "orgId": "11e35e93-a7e2-41a4-9393-18464deb529e",  //机构ID
        ///        "enableStatus": 0,  //可用状态
        ///        "pageFormId": "74de1c53-4737-4e8c-8c54-b007ff730319",  //表格页面表单ID
        ///        "dataTable": "T_BD_MATERIAL",   //数据表名
        ///        "code": "terial",  //编码
        ///        "label": "物料维护",   //标题
        ///        "formType": 1    //表格类型
        ///      }
        ///    ]
        /// </remarks>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_TABLE>> Entities([FromBody]KeywordFilter filter)
        {
            // All filtering and loading for the plain list is done by the base WitEntities helper;
            // this action adds nothing to the filter.
            return WitEntities(filter: filter);
        }

        /// <summary>
        ///  表格页面信息分页数据
        /// </summary>
        /// <param name="pageFilter">查询参数</param>
        /// <returns></returns>
        /// <remarks>
        /// 调用示例：
        /// 地址 /api/PF/PageTable/Paged POST
        /// 成功响应示列
        ///  {
        ///    "status": {
        ///      "code": "00000",  //状态码，00000：成功，其他为错误
        ///      "message": ""  //错误消息
        ///    },
        ///    "dataJson": {
        ///      "rows": [  //数据行
        ///        {
        ///          "id": "d7058636-4d34-4e53-8f13-eaf375565b4b",  //ID
        ///          "createdUserId": null,  //创建人ID
        ///          "createdUserName": null,  //创建人名称
        ///          "createdTime": "2021-07-18T12:57:47.225772",  //创建时间
        ///          "updatedUserId": null, //修改人
        ///          "updatedUserName": null, //修改人名称
        ///          "updatedTime": null, //修改时间
        ///          "deletedUserId": null, //删除人
        ///          "deletedUserName": null,  //删除人名称
        ///          "deletedTime": null,   //删除时间
        ///          "parentId": null,  //父ID
        ///          "num": 0,   //序号
        ///          "numPath": null, //序号路径
        ///          "isEnabled": true,    //是否启用
        ///          "isDeleted": false,  //是否已经删除
        ///          "remark": null,   //备注
        ///          "orgId": "11e35e93-a7e2-41a4-9393-18464deb529e",  //机构ID
        ///          "enableStatus": 0,  //可用状态
        ///          "pageFormId": "74de1h53-4737-4e8c-8c54-b007ff730319",  //表格页面表单ID
        ///          "dataTable": "T_BD_MATERIAL",   //数据表名
        ///          "code": "terial",  //编码
        ///          "label": "物料维护",   //标题
        ///          "formType": 1    //表格类型
        ///        }
        ///      ],
        ///      "total": 9   //总数量
        ///    }
        ///  }
        /// </remarks>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PAGE_TABLE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // Paging and the total count come from the base WitPaged helper; the page filter is
            // passed through unchanged.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        ///  表格页面信息排序分页数据
        /// </summary>
        /// <param name="pageFilter">查询参数</param>
        /// <returns></returns>
        /// <remarks>
        /// 调用示例：
        /// 地址 /api/PF/PageTable/OrderPaged POST
        /// 成功响应示列
        ///  {
        ///    "status": {
        ///      "code": "00000",  //状态码，00000：成功，其他为错误
        ///      "message": ""  //错误消息
        ///    },
        ///    "dataJson": {
        ///      "rows": [  //数据行
        ///        {
        ///          "id": "d7058636-4d34-4e53-8f13-eaf375565b4b",  //ID
        ///          "createdUserId": null,  //创建人ID
        ///          "createdUserName": null,  //创建人名称
        ///          "createdTime": "2021-07-18T12:57:47.225772",  //创建时间
        ///          "updatedUserId": null, //修改人
        ///          "updatedUserName": null, //修改人名称
        ///          "updatedTime": null, //修改时间
        ///          "deletedUserId": null, //删除人
        ///          "deletedUserName": null,  //删除人名称
        ///          "deletedTime": null,   //删除时间
        ///          "parentId": null,  //父ID
        ///          "num": 0,   //序号
        ///          "numPath": null, //序号路径
        ///          "isEnabled": true,    //是否启用
        ///          "isDeleted": false,  //是否已经删除
        ///          "remark": null,   //备注
        ///          "orgId": "11e35e93-a7e2-41a4-9393-18464deb529e",  //机构ID
        ///          "enableStatus": 0,  //可用状态
        ///          "pageFormId": "74de1c53-4737-4e8c-8c54-b007ff730319",  //表格页面表单ID
        ///          "dataTable": "T_BD_MATERIAL",   //数据表名
        ///          "code": "terial",  //编码
        ///          "label": "物料维护",   //标题
        ///          "formType": 1    //表格类型
        ///        }
        ///      ],
        ///      "total": 9   //总数量
        ///    }
        ///  }
        /// </remarks>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_TABLE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Same as Paged but through the ordered variant of the base paging helper.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 修改表格页面信息
        /// </summary>
        /// <param name="entity">表格页面信息数据</param>
        /// <returns></returns>
        /// <remarks>
        /// 调用示例：
        /// 地址 /api/PF/PageTable/Update POST
        /// </remarks>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_PAGE_TABLE entity)
        {
            // A record whose ID is not stored yet is treated as new and gets its column rows
            // generated. For an existing record only the page table is written, and its column
            // rows stay as they are even if DATA_TABLE changed.
            return SafeExecute(() =>
            {
                // The lookup is by ID alone, so the caller chooses between insert and update by
                // sending a new or an existing ID.
                var existEntity = GetEntity<T_PF_PAGE_TABLE>(i => i.ID == entity.ID);
                if (existEntity == null)
                {
                    List<T_PF_COLUMN> editColumns = new List<T_PF_COLUMN>();

                    // Without a DATA_TABLE name no columns are generated, and the page table is
                    // inserted on its own.
                    if (!string.IsNullOrEmpty(entity.DATA_TABLE))
                    {
                        // Each entry returned for the data table becomes one T_PF_COLUMN row,
                        // taking its default flag, field name, description as LABEL and enum name,
                        // and linked back through PAGE_TABLE_ID.
                        var list = DataHelper.EntityFieldList(entity.DATA_TABLE); //T_PF_COLUMN
                        foreach (var item in list)
                        {
                            var serviceColumn = new T_PF_COLUMN();
                            serviceColumn.ORG_ID = entity.ORG_ID;
                            serviceColumn.IS_DEFAULT = item.IsDefault;
                            serviceColumn.FIELD_NAME = item.FileName;
                            serviceColumn.PAGE_TABLE_ID = entity.ID;
                            serviceColumn.LABEL = item.Description;
                            serviceColumn.ENUM = item.EnumName;
                            // Column IDs are generated here rather than taken from the field list,
                            // so each generated row gets its own ID.
                            serviceColumn.ID = Guid.NewGuid();
                            serviceColumn.TABLE_NAME = entity.TABLE_NAME;
                            serviceColumn.PAGE_TABLE_ID = entity.ID;
                            editColumns.Add(serviceColumn);
                        }
                    }

                    // The page table and its columns are queued with the NoCommit variants and
                    // committed by the surrounding UnifiedCommit, not one by one.
                    UnifiedCommit(() =>
                    {
                        AddEntityNoCommit<T_PF_PAGE_TABLE>(entity);

                        // The batch add is skipped for an empty list, for example when DATA_TABLE
                        // is empty or yields no fields.
                        if (editColumns.Count > 0)
                        {
                            BantchAddEntityNoCommit<T_PF_COLUMN>(editColumns);
                        }

                    });
                }
                else
                {
                    // For an existing ID the posted entity goes to UpdateEntity; no column rows
                    // are added or removed on this path.
                    UpdateEntity<T_PF_PAGE_TABLE>(entity);

                }

                // The config version is created only after either branch has finished writing,
                // with the table ID passed as text.
                var svService = ServiceLocator.Instance.GetService<IPFFormService>();
                //生成成功后最新版本成员变化保存数据库、生成最新配置数据
                svService.CreateFormConfigVersion(PFFormConfigVersionEnum.PFTableEdit, entity.ID.ToString());
                // True is returned whenever nothing throws; an exception raised inside is left to
                // SafeExecute.
                return true;
            });
        }

        /// <summary>
        /// 删除数据的方法
        /// </summary>
        /// <param name="id">表格ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The config version call runs before the id is parsed and before any row is deleted.
            return SafeExecute(() =>
            {
                var svService = ServiceLocator.Instance.GetService<IPFFormService>();
                //生成成功后最新版本成员变化保存数据库、生成最新配置数据
                svService.CreateFormConfigVersion(PFFormConfigVersionEnum.PFTableEdit, id);
                List<Guid> ids = new List<Guid>();
                // new Guid throws on null or non-GUID text, so a malformed id stops the delete
                // after the version call has already run.
                ids.Add(new Guid(id));
                // A single delete reuses DoDelete with a one-element list, so Delete and
                // BatchDelete remove the same dependent rows.
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        ///  表格页面信息的树形数据
        /// </summary>
        /// <param name="filter">查询参数</param>
        /// <returns></returns>
        /// <remarks>
        /// 调用示例：
        /// 地址 /api/PF/PageTable/TreeData POST
        /// 成功响应示列
        ///  {
        ///    "status": {
        ///      "code": "00000",   //状态码，00000：成功，其他为错误
        ///      "message": ""   //错误消息
        ///    },
        ///    "dataJson": [
        ///      {
        ///        "data": {     //树节点数据
        ///          "id": "d7058632-4d63-4e53-8f13-eaf395575b4b",  //ID
        ///          "createdUserId": null,  //创建人ID
        ///          "createdUserName": null,  //创建人名称
        ///          "createdTime": "2021-07-18T12:57:47.225772",  //创建时间
        ///          "updatedUserId": null, //修改人
        ///          "updatedUserName": null, //修改人名称
        ///          "updatedTime": null, //修改时间
        ///          "deletedUserId": null, //删除人
        ///          "deletedUserName": null,  //删除人名称
        ///          "deletedTime": null,   //删除时间
        ///          "parentId": null,  //父ID
        ///          "num": 0,   //序号
        ///          "numPath": null, //序号路径
        ///          "isEnabled": true,    //是否启用
        ///          "isDeleted": false,  //是否已经删除
        ///          "remark": null,   //备注
        ///          "orgId": "11e35e93-a7e2-41a4-9393-18464deb529e",  //机构ID
        ///          "enableStatus": 0,  //可用状态
        ///          "pageFormId": "74de1c53-4737-4e8c-8c54-b007ff730319",  //表格页面表单ID
        ///          "dataTable": "T_BD_MATERIAL",   //数据表名
        ///          "code": "terial",  //编码
        ///          "label": "物料维护",   //标题
        ///          "formType": 1    //表格类型
        ///        },
        ///        "children": null  //子节点数据
        ///      }
        ///    ]
        ///  }
        /// </remarks>
        [HttpPost]
        [Route("TreeData")]
        public JsonActionResult<IEnumerable<TreeNode<T_PF_PAGE_TABLE>>> TreeData([FromBody]KeywordFilter filter)
        {
            // rootSelectable: false is passed to the base tree helper, which returns the records
            // wrapped as TreeNode items with their children.
            return WitTreeOrderEntities(filter: filter, rootSelectable: false);
        }

        /// <summary>
        /// Removes the rows that refer to the given page tables, then the page tables themselves.
        /// The user hidden-column and custom-column rows are matched through their parent's
        /// PAGE_TABLE_ID (Nav_HiddenTable, Nav_UserCCTable), so they have to be deleted before
        /// those parents; in the reverse order these filters would have no parent row to match
        /// through.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            // PAGE_TABLE_ID is nullable on T_PF_COLUMN, so it is coalesced to a plain Guid for the
            // Contains test.
            DeleteEntity<T_PF_COLUMN>(t => ids.Contains(t.PAGE_TABLE_ID??Guid.Empty));
            DeleteEntity<T_PF_TABLE_PARAMS>(t => ids.Contains(t.PAGE_TABLE_ID));
            DeleteEntity<T_FM_USER_CUSTOM_CONFIG_H_COL>(t => ids.Contains(t.Nav_HiddenTable.PAGE_TABLE_ID));
            DeleteEntity<T_FM_USER_CUSTOM_CONFIG_H_TAB>(t => ids.Contains(t.PAGE_TABLE_ID));
            DeleteEntity<T_FM_USER_C_C_TABLE_COL>(t => ids.Contains(t.Nav_UserCCTable.PAGE_TABLE_ID));
            DeleteEntity<T_FM_USER_C_C_TABLE>(t => ids.Contains(t.PAGE_TABLE_ID));
            // The page tables are deleted last, after every row that points to them.
            DeleteEntity<T_PF_PAGE_TABLE>(t => ids.Contains(t.ID));
        }

        /// <summary>
        /// 批量删除数据的方法
        /// </summary>
        /// <param name="ids">表格ID数组</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The raw comma-separated string is passed to CreateFormConfigVersion as it was
            // received, before it is parsed.
            return SafeExecute(() =>
            {
                var svService = ServiceLocator.Instance.GetService<IPFFormService>();
                //生成成功后最新版本成员变化保存数据库、生成最新配置数据
                svService.CreateFormConfigVersion(PFFormConfigVersionEnum.PFTableEdit, ids);
                // Empty pieces are dropped, so "ID1,,ID2" yields two GUIDs; a null or empty string
                // yields null. A piece that is not a GUID makes new Guid throw before any delete
                // runs.
                List<Guid> ids2 = string.IsNullOrEmpty(ids) ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries)?.Select(t => new Guid(t))?.ToList();
                if (ids2 != null && ids2.Count > 0)
                {
                    DoDelete(ids2);
                }
                // True is returned even when no ID was given and nothing was deleted.
                return true;
            });
        }

        /// <summary>
        /// 获取表格页面信息
        /// </summary>
        /// <param name="filter">查询参数</param>
        /// <returns></returns>
        /// <remarks>
        /// 调用示例：
        /// 地址 /api/PF/PageTable/Get POST
        /// 成功响应示列
        ///  {
        ///    "status": {
        ///      "code": "00000",           //状态码，00000：成功，其他为错误
        ///      "message": ""             //错误消息
        ///    },
        ///    "dataJson": {
        ///      "id": "d7058636-4d63-4e53-8f13-eaf395575b4b",      //ID
        ///      "createdUserId": null,   //创建人ID
        ///      "createdUserName": null,   //创建人名称
        ///      "createdTime": "2021-07-18T12:57:47.225772",   //创建时间
        ///      "updatedUserId": null,  //修改人
        ///      "updatedUserName": null,  //修改人名称
        ///      "updatedTime": null,  //修改时间
        ///      "deletedUserId": null,  //删除人
        ///      "deletedUserName": null,   //删除人名称
        ///      "deletedTime": null,    //删除时间
        ///      "parentId": null,   //父ID
        ///      "num": 0,    //序号
        ///      "numPath": null,  //序号路径
        ///      "isEnabled": true,     //是否启用
        ///      "isDeleted": false,   //是否已经删除
        ///      "remark": null,    //备注
        ///      "orgId": "11e35e93-a7e2-41a4-9393-18464deb529e",   //机构ID
        ///      "enableStatus": 0,   //可用状态
        ///      "pageFormId": "74de1c53-4737-4e8c-8c54-b007ff730319",   //表格页面表单ID
        ///      "dataTable": "T_BD_MATERIAL",    //数据表名
        ///      "code": "terial",   //编码
        ///      "label": "物料维护",    //标题
        ///      "formType": 1     //表格类型
        ///    }
        ///  }    
        /// </remarks>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PAGE_TABLE> Get([FromBody]KeywordFilter filter)
        {
            // The single-record lookup is left entirely to the base WitEntity helper.
            return WitEntity(filter: filter);
        }

        /// <summary>
        /// 获取表格页面配置信息
        /// </summary>
        /// <param name="filter">查询参数[Keyword为表格编码]</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetTablePageConfigInfo")]
        public JsonActionResult<TableModel> GetTablePageConfigInfo([FromBody]KeywordFilter filter)
        {
            // Builds the table model from the page, its columns, parameters, buttons and panels,
            // adds columns taken from an enabled parameter scheme, and caches the result per table
            // ID and organization.
            return this.SafeExecute(() =>
            {
                var tableId = filter.Parameter1;
                // The request filter is switched to the NORNEZAConfig org type before its org id
                // is read for the cache key and the queries below.
                filter.OrgType = FilterOrgTypeEnum.NORNEZAConfig;
                var key = "";

                // The table ID comes from the first filter rule whose Field is "ID"; without such
                // a rule key keeps its initial value.
                var obj = filter.FilterGroup.Rules.FirstOrDefault(i => i.Field == "ID");
                if (obj != null)
                {
                    key = obj.Value.ToString();
                }

                // Example: an ID rule abc and org O give PAGE_TABLE_abc_O. Only these two values
                // pick the cached entry, so once it exists other filter settings do not change
                // what is returned.
                var cacheKey = $"PAGE_TABLE_{key}_{filter.GetOrgId()}";
                var flag = true;
                // A missing or empty RedisFormConfig leaves cache reads on; any other value goes
                // through bool.Parse, so "false" turns them off and text that is not a boolean
                // makes the call throw.
                var redisConfig = ConfigurationManager.AppSettings["RedisFormConfig"];
                if (!string.IsNullOrEmpty(redisConfig))
                    flag = bool.Parse(redisConfig);
                if (flag)
                {
                    // A hit returns the stored model at once, and none of the queries below run.
                    if (NORNEZA.Infrastructure.Api.Redis.CsRedisManager.KeyExists(cacheKey))
                        return NORNEZA.Infrastructure.Api.Redis.CsRedisManager.StringGet<TableModel>(cacheKey);
                }

                // GetEntity is given the key text as the identifier.
                var page = this.GetEntity<T_PF_PAGE_TABLE>(key);

                // ThrowError with code 020015 is raised when the table is not found; the code
                // below reads page.ID with no further null check.
                if (page == null)
                    this.ThrowError("020015");//配置表格不存在
                var result = new TableModel();

                //获取所有表格配置列数据，并需要按列号排序
                var filterOrderByNum = new BaseFilter();
                filterOrderByNum.OrgId = filter.OrgId;
                filterOrderByNum.Sort = "NUM";
                filterOrderByNum.Order = DbOrder.ASC;
                filterOrderByNum.OrgType = FilterOrgTypeEnum.NORNEZAConfig;
                // Each column is loaded with its Nav_Filters. This list is already in NUM order,
                // so scheme columns appended below end up after it.
                var columns = this.GetOrderEntities<T_PF_COLUMN>(i => i.PAGE_TABLE_ID == page.ID, filterOrderByNum, "Nav_Filters").ToList();

                // Table parameters are read through the Redis-backed loader keyed on the page ID
                // and restricted to the request org.
                var tableParams = this.GetEntitiesByRedis<T_PF_TABLE_PARAMS>(i => i.ORG_ID == filter.GetOrgId()
                    , new NORNEZA.Infrastructure.Core.BaseFilter(filter.GetOrgId()),
                    page.ID.ToString()).ToList();

                //获取所有表格按钮数据
                var btns = this.GetEntitiesByRedis<T_PF_BTN>(null, new BaseFilter(filter.OrgId), page.ID.ToString()).ToList();

                // BTN_FUN_TYPE 0 selects row buttons and 1 form buttons; a button with any other
                // value is in neither list.
                var rowBtns = btns.Where(t => t.BTN_FUN_TYPE == 0).ToList();

                var formBtns = btns.Where(t => t.PAGE_TABLE_ID == page.ID && t.BTN_FUN_TYPE == 1).ToList();

                //获取表格面板配置信息
                var tablePanels = this.GetEntitiesByRedis<T_PF_PAGE_TABLE_PANEL>(null, new BaseFilter(filter.OrgId)
                    , page.ID.ToString()).ToList();
                //默认只取显示的面板
                tablePanels = tablePanels.Where(t => t.IS_DISPLAY).ToList();

                // Scheme columns are added only when the page names a parameter scheme and that
                // scheme is enabled.
                if (page.PARAM_SCHEME_ID != null)
                {
                    var scheme = this.GetEntityByRedis<T_PF_PARAM_SCHEME>((page.PARAM_SCHEME_ID ?? Guid.Empty), filter.GetOrgId());
                    if (scheme != null && scheme.ENABLE_STATUS == EnableStatusEnum.Enable)
                    {
                        var schemeParams = this.GetEntitiesByRedis<T_PF_PARAM_SCHEME_DETAIL>(null, new BaseFilter(filter.OrgId), scheme.ID.ToString(),
                            "Nav_ParamItem").OrderBy(t => t.NUM).ToList();

                        //添加参数到相应的表格列集合中
                        if (scheme != null && scheme.Nav_Details != null && scheme.Nav_Details.Any())
                        {
                            // paramPanel stays null unless the scheme asks for a panel; in that
                            // case the scheme columns get no panel ID.
                            T_PF_PAGE_TABLE_PANEL paramPanel = null;
                            if (scheme.IS_PANEL_SHOW.HasValue && scheme.IS_PANEL_SHOW.Value)
                            {
                                // The extra panel is built in memory with NUM 10000 and is not
                                // saved here; it exists only in this response and its cached copy.
                                paramPanel = new T_PF_PAGE_TABLE_PANEL()
                                {
                                    ORG_ID = page.ORG_ID,
                                    PAGE_TABLE_ID = page.ID,
                                    LABEL = "实体参数",
                                    IS_DISPLAY = true,
                                    NUM = 10000
                                };
                                //添加参数面板
                                tablePanels.Add(paramPanel);
                            }

                            // Details come from the scheme's Nav_Details sorted by NUM, so the
                            // generated columns follow the scheme order.
                            var schemeDetails = scheme.Nav_Details.OrderBy(t => t.NUM).ToList();

                            foreach (var detail in schemeDetails)
                            {
                                // A detail with no param item, with IS_SHOW false, or whose item
                                // is disabled produces no column.
                                if (detail.Nav_ParamItem == null || detail.IS_SHOW == false)
                                    continue;
                                if (detail.Nav_ParamItem.ENABLE_STATUS == EnableStatusEnum.Disabled)
                                    continue;
                                var params2 = new T_PF_COLUMN();
                                // The column reuses the detail's ID, so a scheme column keeps the
                                // same ID from one call to the next.
                                params2.ID = detail.ID;
                                params2.ORG_ID = page.ORG_ID;
                                params2.PAGE_TABLE_ID = page.ID;
                                // The field name points into the Nav_SysParams navigation; for
                                // example, item field COLOR becomes Nav_SysParams.COLOR.
                                params2.FIELD_NAME = "Nav_SysParams." + detail.Nav_ParamItem.FIELD_NAME;
                                params2.LABEL = detail.Nav_ParamItem.LABEL;
                                params2.CONTROL_TYPE = detail.Nav_ParamItem.TABLE_CONTROL_TYPE;
                                params2.ENUM = detail.Nav_ParamItem.ENUM;
                                // NUM is offset by 10000, so detail NUM 3 gives 10003, after
                                // configured columns numbered below 10000. The list is not
                                // re-sorted; these columns are only appended.
                                params2.NUM = 10000 + detail.NUM;
                                params2.WIDTH = detail.Nav_ParamItem.WIDTH;
                                if (paramPanel != null)
                                {
                                    // Scheme columns are attached to the parameter panel only when
                                    // one was created above.
                                    params2.PAGE_TABLE_PANEL_ID = paramPanel.ID;
                                }
                                columns.Add(params2);
                            }
                        }
                    }
                }

                result.PageTable = page;
                // HasChildren is true when any page table has this page as its PARENT_ID.
                result.HasChildren = this.IsAny<T_PF_PAGE_TABLE>(i => i.PARENT_ID == page.ID, new BaseFilter(filter.OrgId));
                result.Nav_Columns = columns;
                result.TableParams = tableParams;
                result.Btns = formBtns;
                result.RowBtns = rowBtns;
                // The form is loaded by PAGE_FORM_ID through the Redis-backed loader, with a
                // substitute Guid when that ID is null.
                result.Nav_Form = this.GetEntityByRedis<T_PF_FORM>(page.PAGE_FORM_ID ?? Guid.Empty, filter.GetOrgId());
                result.Nav_TablePanels = tablePanels;
                // The model is written under the same key the read above used, even when
                // RedisFormConfig turned reads off.
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.StringSet<TableModel>(cacheKey, result, -1);
                return result;
            });
        }

        /// <summary>
        /// 获取表格隐藏列信息
        /// </summary>
        /// <param name="filter">查询参数[Keyword为表格ID,Parameter1为用户ID]</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetTablePageHiddenInfo")]
        public JsonActionResult<TableUserCustomInfoModel> GetTablePageHiddenInfo([FromBody]KeywordFilter filter)
        {
            // Returns only the user's hidden columns for one table. They are read fresh on each
            // call, and no model-level cache is involved.
            return this.SafeExecute(() =>
            {
                // A null result from ToGuid for either ID is rejected below with an exception, so
                // GetUserCustomHiddenCols always receives both IDs.
                var tableId = LibUtils.ToGuid(filter.Keyword);
                var userId = LibUtils.ToGuid(filter.Parameter1);
                if (tableId == null)
                    throw new Exception("Table ID不允许为空");
                if (userId == null)
                    throw new Exception("用户ID不允许为空");

                var result = new TableUserCustomInfoModel();

                // The list is null when the user has no hidden columns recorded for this table.
                List<T_PF_COLUMN> hiddenCols = GetUserCustomHiddenCols(userId, tableId, filter);

                result.Nav_CustomHiddenCols = hiddenCols;
                return result;
            });
        }

        /// <summary>
        /// 获取用户自定义表格配置信息
        /// </summary>
        /// <param name="filter">查询参数[Keyword为表格ID,Parameter1为用户ID]</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetUserCustomConfigInfo")]
        public async Task<JsonActionResult<TableUserCustomInfoModel>> GetUserCustomConfigInfo(
            [FromBody]KeywordFilter filter)
        {
            // Applies the same ID checks as GetTablePageHiddenInfo, then returns the cached
            // per-user model or builds a new one.
            return await this.SafeExecuteAsync(async () =>
            {
                var pageId = LibUtils.ToGuid(filter.Keyword);
                var userId = LibUtils.ToGuid(filter.Parameter1);
                if (pageId == null)
                    throw new Exception("Table ID不允许为空");
                if (userId == null)
                    throw new Exception("用户ID不允许为空");
                // The key joins the page and user GUID texts with no separator and then adds the
                // org; page P, user U and org O give USER_CUSTOM_CONFIG_PU_O. Both save endpoints
                // delete a key built the same way from their model.
                var redisCode = $"USER_CUSTOM_CONFIG_{pageId.ToString() + userId.ToString()}_{filter.GetOrgId()}"; //T_FM_USER_CUSTOM_CONFIG
                var isRedisConfig = true;
                var redisConfig = ConfigurationManager.AppSettings["RedisFormConfig"];
                if (!string.IsNullOrEmpty(redisConfig))
                    isRedisConfig = bool.Parse(redisConfig);
                // The same RedisFormConfig rule as in GetTablePageConfigInfo decides whether an
                // existing entry is read.
                if (isRedisConfig)
                {
                    if (NORNEZA.Infrastructure.Api.Redis.CsRedisManager.KeyExists(redisCode))
                        return NORNEZA.Infrastructure.Api.Redis.CsRedisManager.GetClient()
                            .Get<TableUserCustomInfoModel>(redisCode);//不过期
                }
                // result is created before the lookups because GetUserCustomCols writes
                // DefaultPageSize into it before the column lists are attached.
                var result = new TableUserCustomInfoModel();

                //获取自定义的隐藏列表
                List<T_PF_COLUMN> hiddenCols = GetUserCustomHiddenCols(userId, pageId, filter);
                //获取自定义表格配置
                List<T_FM_USER_C_C_TABLE_COL> cols = GetUserCustomCols(userId, pageId, result, filter.GetOrgId());
                result.Nav_CustomHiddenCols = hiddenCols;
                result.Nav_CustomCols = cols;
                // The entry is replaced only after a save endpoint deletes the key and the next
                // read rebuilds it.
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.GetClient().Set(redisCode, result, -1); //不过期

                return result;
            });
        }

        /// <summary>
        /// 保存用户自定义列配置信息
        /// </summary>
        /// <param name="model">用户自定义列配置信息实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("SaveUserCustomConfigInfo")]
        public JsonActionResult<bool> SaveUserCustomConfigInfo([FromBody]SaveTableUserCustomInfoModel model)
        {
            // Reconciles the stored hidden columns and custom column settings of one user and page
            // table with the posted lists. Stored rows missing from the post are deleted, posted
            // entries without a row are added, and custom columns that match are updated.
            return this.SafeExecute(() =>
            {
                // A missing body returns false instead of throwing.
                if (model == null)
                    return false;

                // The per-user config row is found by USER_ID only. If it is absent it is created
                // with AddEntity outside the UnifiedCommit at the end, so its ID exists for the
                // child rows below.
                var customConfig = GetEntity<T_FM_USER_CUSTOM_CONFIG>(t => t.USER_ID == model.UserId);
                if (customConfig == null)
                {
                    customConfig = new T_FM_USER_CUSTOM_CONFIG()
                    {
                        ORG_ID = model.OrgId,
                        USER_ID = model.UserId
                    };
                    AddEntity<T_FM_USER_CUSTOM_CONFIG>(customConfig);
                }

                var deleteHColIds = new List<Guid>();
                var addHCols = new List<T_FM_USER_CUSTOM_CONFIG_H_COL>();
                var deleteCustomColIds = new List<Guid>();
                var saveCustomCols = new List<T_FM_USER_C_C_TABLE_COL>();

                // There is one hidden-table row per user config and page table, created the same
                // way when it is missing.
                var customConfigHTab = GetEntity<T_FM_USER_CUSTOM_CONFIG_H_TAB>(t =>
                t.USER_CUSTOM_CONFIG_ID == customConfig.ID && t.PAGE_TABLE_ID == model.PageTableId);
                if (customConfigHTab == null)
                {
                    customConfigHTab = new T_FM_USER_CUSTOM_CONFIG_H_TAB()
                    {
                        ORG_ID = model.OrgId,
                        PAGE_TABLE_ID = model.PageTableId,
                        USER_CUSTOM_CONFIG_ID = customConfig.ID
                    };
                    AddEntity<T_FM_USER_CUSTOM_CONFIG_H_TAB>(customConfigHTab);
                }

                //修改或新增自定义隐藏列
                var originHColumns = GetEntities<T_FM_USER_CUSTOM_CONFIG_H_COL>(t =>
                        t.USER_CUSTOM_CONFIG_H_TAB_ID == customConfigHTab.ID, new BaseFilter()).ToList();

                // Example: stored hidden columns A and B, posted B and C. The row for A is queued
                // for deletion, C is queued for addition and B is left alone. A null posted list
                // deletes every stored row.
                var hiddenColumns = model.HiddenColumnIds;
                if (originHColumns != null && originHColumns.Any())
                {
                    foreach (var item in originHColumns)
                    {
                        // The comparison is on GUID text, so a posted ID matches only in the
                        // lowercase hyphenated form that Guid.ToString produces.
                        if (hiddenColumns == null || !hiddenColumns.Contains(item.COLUMN_ID.ToString()))
                            deleteHColIds.Add(item.ID);
                    }
                }
                if (hiddenColumns != null && hiddenColumns.Any())
                {
                    foreach (var item in hiddenColumns)
                    {
                        // Posted IDs are checked only against stored rows, so an ID posted twice
                        // is added twice; new Guid throws on an entry that is not a GUID.
                        if (originHColumns == null ||
                            !originHColumns.Any(t => t.COLUMN_ID.ToString() == item))
                        {
                            var tempCol = new T_FM_USER_CUSTOM_CONFIG_H_COL()
                            {
                                ORG_ID = model.OrgId,
                                USER_CUSTOM_CONFIG_H_TAB_ID = customConfigHTab.ID,
                                COLUMN_ID = new Guid(item)
                            };
                            addHCols.Add(tempCol);
                        }
                    }
                }

                //修改或新增自定义容器配置
                var customConfigTable = GetEntity<T_FM_USER_C_C_TABLE>(t =>
                t.USER_CUSTOM_CONFIG_ID == customConfig.ID && t.PAGE_TABLE_ID == model.PageTableId);
                // The custom-column table row for this user config and page table is found or
                // created like the hidden-table row.
                if (customConfigTable == null)
                {
                    customConfigTable = new T_FM_USER_C_C_TABLE()
                    {
                        ORG_ID = model.OrgId,
                        PAGE_TABLE_ID = model.PageTableId,
                        USER_CUSTOM_CONFIG_ID = customConfig.ID
                    };
                    AddEntity<T_FM_USER_C_C_TABLE>(customConfigTable);
                }

                var originCustomCols = GetEntities<T_FM_USER_C_C_TABLE_COL>(t =>
                        t.USER_C_C_TABLE_ID == customConfigTable.ID, new BaseFilter()).ToList();

                // Custom columns are matched by COLUMN_ID. Stored rows with a posted match are
                // updated and saved, stored rows with no match are deleted, and posted columns
                // with no stored row become new rows.
                var customCols = model.Columns;
                if (originCustomCols != null && originCustomCols.Any())
                {
                    foreach (var item in originCustomCols)
                    {
                        var updateCol = customCols == null ? null :
                            customCols.FirstOrDefault(t => t.COLUMN_ID == item.COLUMN_ID);
                        if (updateCol == null)
                            deleteCustomColIds.Add(item.ID);
                        else
                        {
                            // Only LABEL and NUM are taken from the posted column for an existing
                            // row; its other posted fields are ignored.
                            item.LABEL = updateCol.LABEL;
                            item.NUM = updateCol.NUM;
                            saveCustomCols.Add(item);
                        }
                    }
                }
                if (customCols != null && customCols.Any())
                {
                    foreach (var item in customCols)
                    {
                        if (originCustomCols == null ||
                           !originCustomCols.Any(t => t.COLUMN_ID == item.COLUMN_ID))
                        {
                            var tempTableCol = new T_FM_USER_C_C_TABLE_COL()
                            {
                            };
                            // The new row's ORG_ID and USER_C_C_TABLE_ID are set after CopyObject,
                            // so these two values are the ones saved, whatever the copy wrote.
                            CopyUtils.CopyObject(tempTableCol, item);
                            tempTableCol.ORG_ID = model.OrgId;
                            tempTableCol.USER_C_C_TABLE_ID = customConfigTable.ID;
                            saveCustomCols.Add(tempTableCol);
                        }
                    }
                }

                // All additions, saves and deletions of column rows are queued with NoCommit calls
                // inside UnifiedCommit; an empty list skips its call.
                UnifiedCommit(() =>
                {
                    if (addHCols.Any())
                        BantchAddEntityNoCommit<T_FM_USER_CUSTOM_CONFIG_H_COL>(addHCols);

                    if (saveCustomCols.Any())
                        BantchSaveEntityNoCommit<T_FM_USER_C_C_TABLE_COL>(saveCustomCols);

                    if (deleteHColIds.Any())
                        DeleteEntityNoCommit<T_FM_USER_CUSTOM_CONFIG_H_COL>(t => deleteHColIds.Contains(t.ID));

                    if (deleteCustomColIds.Any())
                        DeleteEntityNoCommit<T_FM_USER_C_C_TABLE_COL>(t => deleteCustomColIds.Contains(t.ID));
                });

                // The key is built like the one GetUserCustomConfigInfo reads, but from
                // model.OrgId, so it clears that entry only when the posted org equals the org
                // used for the read.
                string code = $"USER_CUSTOM_CONFIG_{model.PageTableId.ToString() + model.UserId.ToString()}_{model.OrgId}";//T_FM_USER_CUSTOM_CONFIG
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.KeyDelete(code);//T_FM_USER_CUSTOM_CONFIG

                return true;
            });
        }

        /// <summary>
        /// 保存用户自定义分页设置
        /// </summary>
        /// <param name="model">用户自定义列配置信息实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("SaveUserCustomConfigInfoForPageSize")]
        public JsonActionResult<bool> SaveUserCustomConfigInfoForPageSize([FromBody]SaveTableUserCustomInfoModel model)
        {
            // Stores only the user's default page size for one table, creating the user config and
            // custom-table rows when they are missing.
            return this.SafeExecute(() =>
            {
                if (model == null)
                    return false;

                var customConfig = GetEntity<T_FM_USER_CUSTOM_CONFIG>(t => t.USER_ID == model.UserId);
                if (customConfig == null)
                {
                    customConfig = new T_FM_USER_CUSTOM_CONFIG()
                    {
                        ORG_ID = model.OrgId,
                        USER_ID = model.UserId
                    };
                    AddEntity<T_FM_USER_CUSTOM_CONFIG>(customConfig);
                }

                //修改或新增自定义容器配置
                var customConfigTable = GetEntity<T_FM_USER_C_C_TABLE>(t =>
                t.USER_CUSTOM_CONFIG_ID == customConfig.ID && t.PAGE_TABLE_ID == model.PageTableId);
                // A new custom-table row is inserted with the page size already set; an existing
                // one has PAGE_SIZE overwritten and is updated.
                if (customConfigTable == null)
                {
                    customConfigTable = new T_FM_USER_C_C_TABLE()
                    {
                        ORG_ID = model.OrgId,
                        PAGE_TABLE_ID = model.PageTableId,
                        USER_CUSTOM_CONFIG_ID = customConfig.ID,
                        PAGE_SIZE = model.DefaultPageSize
                    };
                    AddEntity<T_FM_USER_C_C_TABLE>(customConfigTable);
                }
                else
                {
                    customConfigTable.PAGE_SIZE = model.DefaultPageSize; //自定义默认分页大小
                    UpdateEntity<T_FM_USER_C_C_TABLE>(customConfigTable);
                }
                string code = $"USER_CUSTOM_CONFIG_{model.PageTableId.ToString() + model.UserId.ToString()}_{model.OrgId}";

                // Deleting the cached model makes the next GetUserCustomConfigInfo call rebuild it
                // with the new DefaultPageSize.
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.KeyDelete(code);
                return true;
            });
        }

        /// <summary>
        /// 获取表格弹出页配置信息
        /// </summary>
        /// <param name="filter">查询参数[Parameter1为父表格ID,Parameter2为表格ID]</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetTablePageTables")]
        public JsonActionResult<TablePageModel> GetTablePageTables([FromBody]KeywordFilter filter)
        {
            // Returns the form whose code is in Keyword together with its page tables under one
            // parent, optionally narrowed to a single table, and caches the result per keyword,
            // parent, table and org.
            return this.SafeExecute(() =>
            {
                var parentIdStr = filter.Parameter1;
                var tableIdStr = filter.Parameter2;
                filter.OrgType = FilterOrgTypeEnum.NORNEZAConfig;

                var flag = true;
                // Example: keyword F, parent P, table T and org O give TABLE_PAGE_TABLES_F_P_T_O.
                var cacheKey = $"TABLE_PAGE_TABLES_{filter.Keyword + "_" + parentIdStr + "_" + tableIdStr}_{filter.GetOrgId()}";
                var redisConfig = ConfigurationManager.AppSettings["RedisFormConfig"];
                if (!string.IsNullOrEmpty(redisConfig))
                    flag = bool.Parse(redisConfig);
                if (flag)
                {
                    if (NORNEZA.Infrastructure.Api.Redis.CsRedisManager.KeyExists(cacheKey))
                        return NORNEZA.Infrastructure.Api.Redis.CsRedisManager.StringGet<TablePageModel>(cacheKey);
                }

                // An unknown form code returns null, and nothing is cached for it.
                var form = this.GetEntity<T_PF_FORM>(i => i.CODE == filter.Keyword, new BaseFilter(filter.GetOrgId()));
                if (form == null)
                    return null;

                var result = new TablePageModel();
                result.Nav_Form = form;
                Guid? parentId = null;
                // With no Parameter1, parentId stays null and only tables whose PARENT_ID is null
                // are kept.
                if (!string.IsNullOrEmpty(parentIdStr))
                    parentId = new Guid(parentIdStr);

                //获取所有表格配置数据，并需要按列号排序
                filter.Sort = "NUM";
                var filterOrderByNum = new BaseFilter(filter.GetOrgId());
                filterOrderByNum.Sort = "NUM";
                // All page tables of the form are loaded through the Redis-backed loader keyed on
                // the form ID, with NUM as the sort field.
                var tables = this.GetEntitiesByRedis<T_PF_PAGE_TABLE>(null, filterOrderByNum, form.ID.ToString());
                var tables2 = tables.Where(t => t.PARENT_ID == parentId).ToList();
                if (!string.IsNullOrEmpty(tableIdStr))
                {
                    // The Guid constructor runs for each table compared, and throws if Parameter2
                    // is not a GUID.
                    tables2 = tables2.Where(t => t.ID == new Guid(tableIdStr)).ToList();
                }

                result.Nav_Tables = tables2;
                // StringSet is called here without the -1 argument that the other cache writes in
                // this controller pass.
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.StringSet(cacheKey, result);
                return result;

            });
        }


        #region private

        /// <summary>
        /// Walks from the user config to its hidden-table row for this page and then to its
        /// hidden-column rows, loading each by its parent ID through GetEntitiesByRedis. It returns
        /// null as soon as a level is missing or has no rows. Hidden rows whose COLUMN_ID matches
        /// no page column are dropped, so the list can come back empty when none of them resolve.
        /// </summary>
        private List<T_PF_COLUMN> GetUserCustomHiddenCols(Guid? userId, Guid? pageTableId, BaseFilter filter)
        {
            List<T_PF_COLUMN> hiddenCols = null;

            //查找用户自定义配置的隐藏列
            if (userId != null)
            {
                var filterByUser = new BaseFilter(filter.GetOrgId());
                // Configs are loaded by the user ID as key, and only the first one is used.
                var customConfigs = GetEntitiesByRedis<T_FM_USER_CUSTOM_CONFIG>(null, filterByUser, userId.ToString());
                var customConfig = customConfigs.FirstOrDefault();
                if (customConfig != null)
                {
                    var customConfigTables = GetEntitiesByRedis<T_FM_USER_CUSTOM_CONFIG_H_TAB>(null, filterByUser, customConfig.ID.ToString()).Where(t => t.PAGE_TABLE_ID == pageTableId);
                    var customConfigTable = customConfigTables.FirstOrDefault(t => t.PAGE_TABLE_ID == pageTableId);
                    if (customConfigTable != null)
                    {
                        var customHiddenCols = GetEntitiesByRedis<T_FM_USER_CUSTOM_CONFIG_H_COL>
                            (null, filterByUser, customConfigTable.ID.ToString()).ToList();

                        if (customHiddenCols != null && customHiddenCols.Any())
                        {
                            // The page's columns are loaded once and matched to each hidden row by
                            // ID.
                            var columns = GetEntitiesByRedis<T_PF_COLUMN>
                            (null, filterByUser, customConfigTable.PAGE_TABLE_ID.ToString());

                            foreach (var hc in customHiddenCols)
                            {
                                var pfcol = columns.FirstOrDefault(i => i.ID == hc.COLUMN_ID);
                                // Nav_Column is set on the loaded hidden rows; only the rows where
                                // it resolved are copied into the result below.
                                hc.Nav_Column = pfcol;
                            }

                            //设置自定义表格的列
                            if (customHiddenCols.Count > 0)
                            {
                                hiddenCols = new List<T_PF_COLUMN>();
                                customHiddenCols.ForEach(t =>
                                {
                                    if (t.Nav_Column != null)
                                        hiddenCols.Add(t.Nav_Column);
                                });
                            }
                        }
                    }
                }
            }

            return hiddenCols;
        }

        /// <summary>
        /// Returns the user's custom column rows for a page with Nav_Column filled, or null when
        /// the user has no config or no custom-table row for the page. It also copies PAGE_SIZE
        /// into result.DefaultPageSize.
        /// </summary>
        private List<T_FM_USER_C_C_TABLE_COL> GetUserCustomCols(Guid? userId, Guid? pageTableId, TableUserCustomInfoModel result, Guid orgid)
        {
            if (userId != null)
            {
                var filterAll = new BaseFilter(orgid);
                filterAll.IgnoreDataRule = true;
                // Unlike GetUserCustomHiddenCols, configs here are loaded for the whole org with
                // IgnoreDataRule set and then matched by USER_ID.
                var customConfigs = GetEntitiesByRedis<T_FM_USER_CUSTOM_CONFIG>(filterAll);
                var customConfig = customConfigs.FirstOrDefault(t => t.USER_ID == userId);
                if (customConfig != null)
                {
                    // Custom-table rows are loaded by page ID, and the one belonging to this
                    // user's config is picked.
                    var customConfigTables = GetEntitiesByRedis<T_FM_USER_C_C_TABLE>(null, new BaseFilter(orgid), pageTableId.ToString());
                    var customConfigTable = customConfigTables.FirstOrDefault(t => t.USER_CUSTOM_CONFIG_ID == customConfig.ID);
                    if (customConfigTable != null)
                    {
                        result.DefaultPageSize = customConfigTable.PAGE_SIZE;
                        var filterT = new BaseFilter(orgid);
                        var customCols = GetEntitiesByRedis<T_FM_USER_C_C_TABLE_COL>(null, filterT, customConfigTable.ID.ToString()); //T_FM_USER_C_C_TABLE_COL
                        // When a table row exists but has no columns, the empty list is returned
                        // rather than null.
                        if (customCols.Any())
                        {
                            var columns = GetEntitiesByRedis<T_PF_COLUMN>(null, new BaseFilter(orgid), pageTableId.ToString());
                            // A custom column whose COLUMN_ID matches no page column keeps a null
                            // Nav_Column and stays in the list, whereas unresolved hidden columns
                            // are dropped.
                            customCols.ForEach(i => i.Nav_Column = columns.FirstOrDefault(x => x.ID == i.COLUMN_ID));
                        }

                        return customCols;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}

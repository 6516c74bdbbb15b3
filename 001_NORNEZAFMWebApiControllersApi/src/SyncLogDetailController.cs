/*
 * Exposes HTTP endpoints for T_FM_SYNC_LOG_DETAIL records. Each action binds its request input and
 * hands it straight to an inherited AuthorizeApiController helper, then returns that helper's
 * result unchanged. The list, paged and single-record reads take a filter from the JSON body,
 * while both delete actions are GET requests. The class declares no fields, so its actions can be
 * called in any order.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// This route prefix is joined to each action's own Route, so Entities answers at
    /// api/FM/SyncLogDetail/Entities.
    /// </summary>
    [Route("api/FM/SyncLogDetail")]
    public class SyncLogDetailController : AuthorizeApiController<T_FM_SYNC_LOG_DETAIL>
    {
        /// <summary>
        /// 根据条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_SYNC_LOG_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the first helper argument, and the body filter is forwarded
            // without change.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按排序条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_SYNC_LOG_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same call shape as Entities, but it goes to the ordered-list helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_SYNC_LOG_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging filter is passed through exactly as bound.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按排序条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_SYNC_LOG_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered version of Paged; both wrap their result in PagedActionResult rather than
            // JsonActionResult.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is a simple parameter on a GET action, so it binds from the route or query
            // string, for example Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_SYNC_LOG_DETAIL entity)
        {
            // The whole deserialized entity is handed on; this action validates no fields itself.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 更新实体集合
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_SYNC_LOG_DETAIL> entity)
        {
            // The null-conditional reads Data only when a body object was bound; otherwise null is
            // passed instead of throwing NullReferenceException.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one string and is forwarded as is; this action does not split it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 按条件获取单笔数据
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_SYNC_LOG_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record chosen by the filter, again with null as the first argument.
            return WitEntity(null, filter);
        }
    }
}

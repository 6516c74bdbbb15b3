/*
 * Serves HTTP endpoints for T_BI_NOTIFICATION_TASK_NEW records, where each action is a single call
 * to a Wit* method inherited from AuthorizeApiController<T_BI_NOTIFICATION_TASK_NEW>. POST actions
 * bind filters or entities from the JSON body, and the GET delete actions bind string ids from the
 * request. With no fields of its own, the class keeps no shared state and sets no call order;
 * listing, paging and storage all happen in the base methods.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action route hangs off this prefix, e.g. api/BI/NotificationTaskNew/BatchUpdate.
    /// </summary>
    [Route("api/BI/NotificationTaskNew")]
    public class NotificationTaskNewController : AuthorizeApiController<T_BI_NOTIFICATION_TASK_NEW>
    {
        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_NOTIFICATION_TASK_NEW>> Entities([FromBody] KeywordFilter filter)
        {
            // null is passed as the first argument and the filter goes on untouched to
            // WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_NOTIFICATION_TASK_NEW>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same arguments as Entities; only WitOrderEntities decides whether and how results
            // are sorted.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_BI_NOTIFICATION_TASK_NEW> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page handling lives entirely in WitPaged, which receives null and the filter
            // unchanged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_BI_NOTIFICATION_TASK_NEW> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除指定编号的数据
        /// </summary>
        /// <param name="id">要删除的数据编号</param>
        /// <returns>返回执行结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id carries no [FromBody], so it binds from the query string or route, e.g. GET
            // api/BI/NotificationTaskNew/Delete?id=9.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 执行实体更新，实体的键值不允许为空
        /// </summary>
        /// <param name="entity">要执行更新的实体数据</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_NOTIFICATION_TASK_NEW entity)
        {
            // The full entity is bound from the body and passed on; no key check happens in this
            // method.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_NOTIFICATION_TASK_NEW> entity)
        {
            // ?. guards a missing body: WitBantchUpdate then gets null instead of this line
            // throwing.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">Id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one string for the whole batch; WitRealBatchDelete handles its separation
            // into ids.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一个实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_BI_NOTIFICATION_TASK_NEW?> Get([FromBody] KeywordFilter filter)
        {
            // The nullable entity type means a response can hold null, so callers must allow for
            // no match.
            return WitEntity(null, filter);
        }
    }
}

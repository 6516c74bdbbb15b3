/*
 * Serves HTTP endpoints for T_BI_NOTIFICATION_TASK records, passing each request directly to a
 * Wit* method inherited from AuthorizeApiController<T_BI_NOTIFICATION_TASK>. Actions that read or
 * update take JSON bodies over POST, and the two delete actions take string ids over GET. The
 * class declares no fields, so it shares no state between calls and needs no call order; whatever
 * filtering, paging or storage occurs is done in the base methods.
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
    /// The prefix is combined with each action route, making for example
    /// api/BI/NotificationTask/Get.
    /// </summary>
    [Route("api/BI/NotificationTask")]
    public class NotificationTaskController : AuthorizeApiController<T_BI_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_NOTIFICATION_TASK>> Entities([FromBody] KeywordFilter filter)
        {
            // Only forwards null and the unchanged filter; no query condition is formed in this
            // method.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_NOTIFICATION_TASK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Built the same way as Entities; WitOrderEntities alone determines any ordering.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_BI_NOTIFICATION_TASK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This method computes no page bounds; WitPaged gets null and the page filter as sent.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_BI_NOTIFICATION_TASK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // With no [FromBody], id is read from the query string or route, e.g. GET
            // api/BI/NotificationTask/Delete?id=3.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 执行实体更新，实体的键值不允许为空
        /// </summary>
        /// <param name="entity">要执行更新的实体数据</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_NOTIFICATION_TASK entity)
        {
            // The JSON body becomes the whole entity, which is handed on without a key check here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_NOTIFICATION_TASK> entity)
        {
            // A missing body makes entity null, and ?. then passes null on instead of throwing.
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
            // The batch of ids is forwarded as a single string; splitting is left to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一个实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_BI_NOTIFICATION_TASK?> Get([FromBody] KeywordFilter filter)
        {
            // Since the entity type is nullable, the returned payload may be null when no record
            // matches.
            return WitEntity(null, filter);
        }
    }
}

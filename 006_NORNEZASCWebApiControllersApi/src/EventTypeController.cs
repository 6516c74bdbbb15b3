/*
 * Publishes HTTP endpoints for T_CM_EVENT_TYPE records, with action routes appended to
 * api/CM/EventType, such as POST api/CM/EventType/OrderPaged. Every action is a direct
 * pass-through to a Wit-prefixed method of AuthorizeApiController, returning its result unchanged
 * and keeping no state here. Reads and saves take JSON bodies by POST. The two deletes take ids
 * from the query string by GET.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 事件类型控制器
    /// </summary>
    [Route("api/CM/EventType")]
    public class EventTypeController : AuthorizeApiController<T_CM_EVENT_TYPE>
    {
        #region 方法
        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_EVENT_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null and the body filter to WitEntities, in that order.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 按主键排序，获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_EVENT_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same call shape as Entities through WitOrderEntities, so changes to filter handling
            // belong in both.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_EVENT_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is read from JSON, and WitPaged shapes the reply.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按主键排序，获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_EVENT_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses Paged's argument pattern with WitOrderPaged.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // A request like GET api/CM/EventType/Delete?id=9 supplies id from the query, which is
            // not checked here.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体，无则创建，有则更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_EVENT_TYPE entity)
        {
            // The event type from the body is forwarded to WitUpdate as received.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建或更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_EVENT_TYPE> entity)
        {
            // If the body is missing, the null-conditional operator passes null instead of
            // throwing here, and only Data is handed on.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除,多个ID以英文逗号分割
        /// </summary> 
        /// <param name="ids">主键</param> 
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Text such as ids=10,11 is passed whole as one string.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_EVENT_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // Uses the Entities filter shape but returns a single event type.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}

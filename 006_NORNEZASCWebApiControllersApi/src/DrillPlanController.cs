/*
 * Serves T_CM_DRILL_PLAN rows over HTTP at api/CM/DrillPlan by handing each request's bound data,
 * in one call, to the matching Wit method inherited from AuthorizeApiController. Filtered reads
 * use POST with a JSON filter and pass null first. Edits use POST with JSON entities. Deletions
 * use GET with ids in the query string. The controller has no fields of its own, so all behaviour
 * past routing and model binding belongs to the base class.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 钻机计划表
    /// </summary>
    [Route("api/CM/DrillPlan")]
    public class DrillPlanController : AuthorizeApiController<T_CM_DRILL_PLAN>
    {
        #region 公共接口

        /// <summary>
        /// 数据列表（搜索，不分页,不排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_PLAN>> Entities([FromBody] KeywordFilter filter)
        {
            // Answers POST api/CM/DrillPlan/Entities, binding the KeywordFilter from JSON and
            // pairing it with a null first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索，不分页,排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_PLAN>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Input is identical to Entities, so the same client payload works for both routes.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,不排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_PLAN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the paging values alongside the search input. base. pins
            // the call to the inherited WitPaged even if a local member of that name appears.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_PLAN> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Ordered paging, taking the same body as Paged.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 物理删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // GET action, so the id is taken from the query string, e.g.
            // api/CM/DrillPlan/Delete?id=abc sends "abc".
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_CM_DRILL_PLAN entity)
        {
            // The posted JSON becomes the complete entity handed to WitUpdate, whose bool is the
            // response payload.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_PLAN> entity)
        {
            // A null request body yields null here through ?. rather than an exception in this
            // method. Only the inner Data collection is forwarded.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 将ID以逗号隔开的批量删除
        /// </summary>
        /// <param name="ids">ID以逗号隔开</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is a single query value with commas between ids, like ids=1,2,3, and
            // is passed along without being split in this action.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        ///  数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_DRILL_PLAN> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single plan record chosen with the same KeywordFilter body that Entities
            // accepts.
            return WitEntity(null, filter);
        }
        #endregion
    }
}

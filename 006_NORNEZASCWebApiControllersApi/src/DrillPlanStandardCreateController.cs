/*
 * Publishes T_CM_DRILL_PLAN_STANDARD_CREATE records at api/CM/DrillPlanStandardCreate, and every
 * action is a one-line hand-off of its bound request data to a Wit method inherited from
 * AuthorizeApiController. List, ordered list, page, ordered page and single-item reads all POST a
 * JSON filter and pass null first. Single and batch updates POST JSON entities. Single and batch
 * deletes are GETs with ids in the query string. No fields exist in this class, so any shared
 * state or validation sits in the base.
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
    ///钻机计划表标准创建表
    /// </summary>
    [Route("api/CM/DrillPlanStandardCreate")]
    public class DrillPlanStandardCreateController : AuthorizeApiController<T_CM_DRILL_PLAN_STANDARD_CREATE>
    {
        #region 公共接口

        /// <summary>
        /// 数据列表（搜索，不分页,不排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_PLAN_STANDARD_CREATE>> Entities([FromBody] KeywordFilter filter)
        {
            // Served at POST api/CM/DrillPlanStandardCreate/Entities. The JSON body binds to
            // KeywordFilter and goes out with a null first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索，不分页,排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_PLAN_STANDARD_CREATE>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Accepts exactly the Entities payload, so ordering is selected purely by which route
            // the client posts to.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,不排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_PLAN_STANDARD_CREATE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The body is a KeywordPageFilter, which adds paging to the search input. base.
            // ensures the inherited WitPaged is the one invoked.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_PLAN_STANDARD_CREATE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Ordered paging counterpart, reading the same KeywordPageFilter body as Paged.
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
            // Being a GET with a simple string parameter, the id is bound from the query string,
            // for example Delete?id=9.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_CM_DRILL_PLAN_STANDARD_CREATE entity)
        {
            // The full record is deserialised from the JSON body. The bool returned by WitUpdate
            // becomes the action's result.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_PLAN_STANDARD_CREATE> entity)
        {
            // Null-conditional access makes a missing body arrive at the base method as null
            // instead of raising an exception here. Only the Data collection is forwarded.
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
            // All ids travel in one comma-separated query value such as ids=m,n,o, and reach
            // WitRealBatchDelete as that single string.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        ///  数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_DRILL_PLAN_STANDARD_CREATE> Get([FromBody] KeywordFilter filter)
        {
            // Single-record read that takes the same KeywordFilter body as Entities, also passing
            // null as the first argument.
            return WitEntity(null, filter);
        }
        #endregion
    }
}

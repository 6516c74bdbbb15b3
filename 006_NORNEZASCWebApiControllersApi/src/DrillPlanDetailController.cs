/*
 * Handles requests under api/CM/DrillPlanDetail for T_CM_DRILL_PLAN_DETAIL rows, and each action
 * consists of a single call into an inherited Wit method of AuthorizeApiController. The five read
 * actions bind a JSON filter from a POST body and send null as the first argument. The two update
 * actions bind JSON entities, and the two delete actions are GETs reading ids from the query
 * string. With no fields declared, this class keeps nothing between calls itself.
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
    ///钻场计划单子表
    /// </summary>
    [Route("api/CM/DrillPlanDetail")]
    public class DrillPlanDetailController : AuthorizeApiController<T_CM_DRILL_PLAN_DETAIL>
    {
        #region 公共接口

        /// <summary>
        /// 数据列表（搜索，不分页,不排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_PLAN_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Route resolves to POST api/CM/DrillPlanDetail/Entities. The body becomes the
            // KeywordFilter forwarded with a leading null.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索，不分页,排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_PLAN_DETAIL>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Same request shape as Entities; the client picks ordering only by calling this route
            // instead.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,不排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_PLAN_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses KeywordPageFilter so the paging values come with the search input. Calling
            // through base. keeps this bound to the inherited WitPaged.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_PLAN_DETAIL> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Ordered version of Paged with an unchanged body shape and null first argument.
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
            // The detail row id is read from the query string of this GET, as in Delete?id=15.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_CM_DRILL_PLAN_DETAIL entity)
        {
            // Binds the full detail entity from JSON and returns whatever bool WitUpdate reports.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_PLAN_DETAIL> entity)
        {
            // If the body is missing, entity is null and ?. passes null on instead of throwing
            // here. Only Data leaves this method, not the wrapper.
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
            // Expects one query value listing ids separated by commas, e.g. ids=p,q. This method
            // forwards it as one unsplit string.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        ///  数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_DRILL_PLAN_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Fetches a single detail row using the same KeywordFilter body as the list queries,
            // again with null first.
            return WitEntity(null, filter);
        }
        #endregion
    }
}

/*
 * Provides HTTP endpoints under api/CM/RspEstimate for T_CM_RSP_ESTIMATE records. Every action
 * delegates once to a Wit-prefixed method of AuthorizeApiController<T_CM_RSP_ESTIMATE> and returns
 * its result without change. The controller holds no state, so actions can be called in any order.
 * POST actions read a filter or entity from the JSON body, and the two GET delete actions read
 * keys from the query string.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api.Filter;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    ///  控制器(T_CM_RSP_ESTIMATE)
    /// </summary>
    [Route("api/CM/RspEstimate")]
    public class RspEstimateController : AuthorizeApiController<T_CM_RSP_ESTIMATE>
    {
        /// <summary>
        /// 获取所有数据（用于下拉框绑定数据）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Json</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_RSP_ESTIMATE>> Entities([FromBody] KeywordFilter filter)
        {
            // The first parameter gets null, so the body KeywordFilter is this action's only input
            // to WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取所有数据排序（用于下拉框绑定数据）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Json</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_RSP_ESTIMATE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same as Entities except that it calls the ordered WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表 
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_RSP_ESTIMATE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input arrives as a KeywordPageFilter, and the output is a PagedActionResult
            // of estimates.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        ///  分页查询实体列表（排序的）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_RSP_ESTIMATE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered companion of Paged, with the same null first argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        ///  通过传递ID进行删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query, as in GET api/CM/RspEstimate/Delete?id=3; omitting it sends
            // null to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 新建(或修改)实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_RSP_ESTIMATE entity)
        {
            // The deserialized estimate is forwarded as received, and this action does no
            // validation.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建(或修改)实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_RSP_ESTIMATE> entity)
        {
            // entity?.Data lets a null body arrive as a null argument rather than throwing, and
            // only the Data member of the wrapper reaches the base method.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量物理删除
        /// </summary>
        /// <param name="ids">keyValues主键</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole key list is carried in one query string, ids, which is forwarded unparsed.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单体实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_RSP_ESTIMATE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_CM_RSP_ESTIMATE selected by a KeywordFilter, where Entities returns
            // many.
            return WitEntity(null, filter);
        }
    }
}

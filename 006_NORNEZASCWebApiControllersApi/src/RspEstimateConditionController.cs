/*
 * Publishes HTTP endpoints under api/CM/RspEstimateCondition for T_CM_RSP_ESTIMATE_CONDITION
 * records. Each action forwards its bound input to a Wit-prefixed method inherited from
 * AuthorizeApiController<T_CM_RSP_ESTIMATE_CONDITION> and returns what that method returns. The
 * controller keeps no fields, so actions share no state and depend on no call sequence. POST
 * actions bind a filter or entity from the JSON body, and the GET delete actions bind key strings
 * from the query.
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
    ///  控制器(T_CM_RSP_ESTIMATE_CONDITION)
    /// </summary>
    [Route("api/CM/RspEstimateCondition")]
    public class RspEstimateConditionController : AuthorizeApiController<T_CM_RSP_ESTIMATE_CONDITION>
    {
        /// <summary>
        /// 获取所有数据（用于下拉框绑定数据）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Json</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_RSP_ESTIMATE_CONDITION>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null, so the body KeywordFilter is the only data this action
            // passes to WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取所有数据排序（用于下拉框绑定数据）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Json</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_RSP_ESTIMATE_CONDITION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities but targets WitOrderEntities, the ordered variant.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表 
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_RSP_ESTIMATE_CONDITION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input comes in a KeywordPageFilter, and the reply type is PagedActionResult
            // instead of JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        ///  分页查询实体列表（排序的）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_RSP_ESTIMATE_CONDITION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered twin of Paged, passing null first as well.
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
            // Without a binding attribute, id comes from the query, as in GET
            // api/CM/RspEstimateCondition/Delete?id=5; a request lacking it forwards null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 新建(或修改)实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_RSP_ESTIMATE_CONDITION entity)
        {
            // The entity deserialized from the body goes to WitUpdate without checks in this
            // action.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建(或修改)实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_RSP_ESTIMATE_CONDITION> entity)
        {
            // Because of entity?.Data, a null body gives WitBantchUpdate a null argument instead
            // of raising a NullReferenceException; only the Data member of the wrapper is
            // forwarded.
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
            // Every key travels in the one query value ids, and this action forwards it unparsed.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单体实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_RSP_ESTIMATE_CONDITION> Get([FromBody] KeywordFilter filter)
        {
            // Produces a single T_CM_RSP_ESTIMATE_CONDITION for a KeywordFilter, where Entities
            // yields a collection.
            return WitEntity(null, filter);
        }
    }
}

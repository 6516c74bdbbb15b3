/*
 * Exposes list, paged, single-record, update and delete endpoints for T_HM_EVALUATE_RISK_EQUIPMENT
 * without adding logic of its own. Each action passes its one argument to a Wit-prefixed helper
 * inherited through AuthorizeApiController and returns that helper's JSON or paged result
 * directly. Body-bound filters and entities drive the POST actions. Delete and BatchDelete are GET
 * requests with keys in the query string. The class holds no fields, so all state and checks sit
 * in the base helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// With attribute routing, the final URL is this prefix plus the action's Route. For example,
    /// Get is POST api/HM/EvaluateRiskEquipment/Get.
    /// </summary>
    [Route("api/HM/EvaluateRiskEquipment")]
    public class EvaluateRiskEquipmentController : AuthorizeApiController<T_HM_EVALUATE_RISK_EQUIPMENT>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("Entities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_EQUIPMENT>> Entities(
            [FromBody] KeywordFilter filter)
        {
            // Only forwards the body-bound filter. Matching, and the result for a null filter,
            // come from WitEntities.
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 获取带排序的列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_EQUIPMENT>> OrderEntities(
            [FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        /// <returns>列表集合</returns>
        [Route("Paged")]
        [HttpPost]
        public new PagedActionResult<T_HM_EVALUATE_RISK_EQUIPMENT> Paged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 获取带排序的分页列表
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        /// <returns>分页集合</returns>
        [Route("OrderPaged")]
        [HttpPost]
        public new PagedActionResult<T_HM_EVALUATE_RISK_EQUIPMENT> OrderPaged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult built by WitOrderPaged from the same KeywordPageFilter
            // that Paged accepts.
            return WitOrderPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>删除是否成功</returns>
        [HttpGet]
        [Route("Delete")]
        public new JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_EQUIPMENT entity)
        {
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_EQUIPMENT> entity)
        {
            // Only the Data part of the BatchUpdateModel is passed on. entity?.Data yields null
            // rather than throwing here when no body binds.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">主键</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public new JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one query-string value. WitRealBatchDelete decides how it is split and what
            // an empty value does.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件获取一条信息
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>欸的对象</returns>
        [Route("Get")]
        [HttpPost]
        public new JsonActionResult<T_HM_EVALUATE_RISK_EQUIPMENT> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single entity chosen by WitEntity from the filter. The not-found result is
            // whatever that helper produces.
            return WitEntity(filter: filter);
        }
    }
}

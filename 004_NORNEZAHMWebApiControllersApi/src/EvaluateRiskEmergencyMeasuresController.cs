/*
 * Provides the HTTP surface for T_HM_EVALUATE_RISK_EMERGENCY_MEASURES records: keyword lists,
 * ordered lists, pages, one record, single and batch update, and single and batch delete. Each
 * action forwards its one bound argument to a Wit-prefixed helper from the AuthorizeApiController
 * hierarchy and returns that result as it is. Filters, page filters and entities come from the
 * request body. Delete keys come from the query string of GET requests. The class declares no
 * fields and does no checking itself, so input validation belongs to the helpers.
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
    /// Attribute routing prefixes every action's Route with this path. For example, Paged becomes
    /// POST api/HM/EvaluateRiskEmergencyMeasures/Paged.
    /// </summary>
    [Route("api/HM/EvaluateRiskEmergencyMeasures")]
    public class EvaluateRiskEmergencyMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("Entities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES>> Entities(
            [FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 获取带排序的列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES>> OrderEntities(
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
        public new PagedActionResult<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES> Paged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter is handed to WitPaged untouched, so page size, page number and
            // keyword handling, including null input, are settled there.
            return WitPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 获取带排序的分页列表
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        /// <returns>分页集合</returns>
        [Route("OrderPaged")]
        [HttpPost]
        public new PagedActionResult<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES> OrderPaged(
            [FromBody] KeywordPageFilter pageFilter)
        {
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
            // Bound from the query string, as in Delete?id=..., because the action is HttpGet and
            // the parameter has no FromBody attribute.
            return base.WitRealDelete(id);
        }
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_EMERGENCY_MEASURES entity)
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
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES> entity)
        {
            // Unwraps the BatchUpdateModel and passes its Data list. If the body is absent, entity
            // is null, and entity?.Data passes null instead of throwing here.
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
            // ids is a single string from the query string. Parsing it into individual keys, and
            // handling empty or duplicate entries, is left to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件获取一条信息
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>欸的对象</returns>
        [Route("Get")]
        [HttpPost]
        public new JsonActionResult<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(filter: filter);
        }
    }
}

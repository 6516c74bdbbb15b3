/*
 * Exposes HTTP endpoints under api/HM/EvaluateResultRiskFacilities for
 * T_HM_EVALUATE_RESULT_RISK_FACILITIES records. The controller declares no fields and no logic of
 * its own. Every action forwards its bound input to the matching Wit-prefixed method inherited
 * from AuthorizeApiController and returns that result as is. Lists, pages, single lookups and
 * updates use POST with JSON bodies. The two delete actions use GET with identifiers bound by
 * parameter name. Whatever filtering, ordering, paging or persistence takes place happens in the
 * inherited methods, so altering an endpoint here means choosing a different inherited call.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 风险分析-设施风险-API
    /// </summary>
    [Route("api/HM/EvaluateResultRiskFacilities")]
    public class EvaluateResultRiskFacilitiesController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_FACILITIES>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_FACILITIES>> Entities([FromBody] KeywordFilter filter)
        {
            // The full route is POST api/HM/EvaluateResultRiskFacilities/Entities. The
            // KeywordFilter body is passed unchanged to WitEntities, which decides the returned
            // list.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_FACILITIES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This shares the KeywordFilter body type with Entities. The only difference between
            // the two endpoints is that this one calls WitOrderEntities.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_FACILITIES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The result type is PagedActionResult instead of JsonActionResult. Paging input is
            // carried in the KeywordPageFilter body and the page itself comes from WitPaged.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_FACILITIES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This mirrors Paged with the same KeywordPageFilter input but delegates to
            // WitOrderPaged, just as OrderEntities mirrors Entities.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // There is no body on this GET, so id is bound by name from the request, for example
            // .../Delete?id=abc, and handed to WitRealDelete unchanged.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_FACILITIES entity)
        {
            // The record arrives whole as a JSON body, and the bool result is exactly what
            // WitUpdate returns.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_FACILITIES> entity)
        {
            // Because of ?., a body that binds to null yields null for WitBantchUpdate rather than
            // an exception at this line. Only the wrapper's Data member goes through.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All keys arrive in one string parameter, and splitting them is up to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_FACILITIES> Get([FromBody] KeywordFilter filter)
        {
            // This uses the same KeywordFilter type as the list endpoints but returns a single
            // record, chosen by WitEntity.
            return WitEntity(filter: filter);
        }
    }
}

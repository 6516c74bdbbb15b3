/*
 * Exposes HTTP endpoints under api/HM/EvaluateResultRiskIndividualMeasures for
 * T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES records. The controller declares no fields and no
 * logic of its own. Each action passes its bound input directly to the matching Wit-prefixed
 * method inherited from AuthorizeApiController and returns that method's result unchanged. Query,
 * lookup and update actions are POST requests carrying JSON bodies. Delete and BatchDelete are GET
 * requests whose identifiers are bound by parameter name. Any filtering, ordering, paging or
 * persistence is done by the inherited methods, so changing what an endpoint does here comes down
 * to changing which inherited call it makes.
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
    /// 风险分析-个体防控措施-API
    /// </summary>
    [Route("api/HM/EvaluateResultRiskIndividualMeasures")]
    public class EvaluateResultRiskIndividualMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            // The full route is POST api/HM/EvaluateResultRiskIndividualMeasures/Entities. The
            // KeywordFilter from the JSON body goes straight to WitEntities, which determines the
            // returned list.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This takes the same KeywordFilter body as Entities and differs only by delegating to
            // WitOrderEntities.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Unlike the list endpoints, this returns PagedActionResult. The paging input rides in
            // the KeywordPageFilter body, and WitPaged produces the page.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This takes the same KeywordPageFilter input as Paged and differs only by calling
            // WitOrderPaged, matching how OrderEntities relates to Entities.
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
            // As a GET without a body, the id is bound by name from the request, for example
            // .../Delete?id=abc, and forwarded to WitRealDelete exactly as received.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES entity)
        {
            // The JSON body is bound to a complete record, and the returned bool is whatever
            // WitUpdate reports.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES> entity)
        {
            // With ?., a body that binds to null passes null on to WitBantchUpdate instead of
            // throwing here. Only the Data member of the wrapper is forwarded.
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
            // ids is one string rather than a list, and turning it into individual keys is left to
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
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // This takes the same KeywordFilter type as the list endpoints, but WitEntity returns
            // a single record instead of a collection.
            return WitEntity(filter: filter);
        }
    }
}

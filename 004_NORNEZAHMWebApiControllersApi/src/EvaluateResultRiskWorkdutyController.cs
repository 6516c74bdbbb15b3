/*
 * Exposes HTTP endpoints under api/HM/EvaluateResultRiskWorkduty for
 * T_HM_EVALUATE_RESULT_RISK_WORKDUTY records. The controller declares no fields and no logic of
 * its own. Each action hands its bound input directly to the matching Wit-prefixed method
 * inherited from AuthorizeApiController and returns that method's result unchanged. Reads and
 * updates use POST with JSON bodies. Delete and BatchDelete use GET, with identifiers bound by
 * parameter name. Any filtering, ordering, paging or persistence takes place in the inherited
 * methods, so changing an endpoint here means pointing it at a different inherited call.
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
    /// 风险分析-岗位任务风险-API
    /// </summary>
    [Route("api/HM/EvaluateResultRiskWorkduty")]
    public class EvaluateResultRiskWorkdutyController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_WORKDUTY>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_WORKDUTY>> Entities([FromBody] KeywordFilter filter)
        {
            // The full route is POST api/HM/EvaluateResultRiskWorkduty/Entities. The KeywordFilter
            // from the JSON body is passed untouched to WitEntities, which decides the returned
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
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_WORKDUTY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This takes the same KeywordFilter body as Entities and differs only in calling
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
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_WORKDUTY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The result type is PagedActionResult, not JsonActionResult. Paging input comes
            // inside the KeywordPageFilter body, and WitPaged assembles the page.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_WORKDUTY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This takes the same KeywordPageFilter as Paged but delegates to WitOrderPaged,
            // paralleling OrderEntities.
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
            // This GET has no body, so id is bound by name from the request, for example
            // .../Delete?id=abc, and forwarded as is to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_WORKDUTY entity)
        {
            // The record is deserialized whole from the JSON body, and the bool returned is
            // whatever WitUpdate produces.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_WORKDUTY> entity)
        {
            // The ?. operator means a body that binds to null gives WitBantchUpdate a null instead
            // of throwing here. Only the Data member of the wrapper is passed along.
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
            // ids is a single string parameter, and splitting it into separate keys is handled by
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
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_WORKDUTY> Get([FromBody] KeywordFilter filter)
        {
            // This shares the KeywordFilter type with the list endpoints but returns just one
            // record, the one WitEntity selects.
            return WitEntity(filter: filter);
        }
    }
}

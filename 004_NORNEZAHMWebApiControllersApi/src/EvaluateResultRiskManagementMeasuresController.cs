/*
 * Exposes HTTP endpoints under api/HM/EvaluateResultRiskManagementMeasures for
 * T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES records. The controller declares no fields and no
 * logic of its own. Every action forwards its bound input to the matching Wit-prefixed method
 * inherited from AuthorizeApiController and returns that result without change. Lists, pages,
 * single lookups and updates are POST requests with JSON bodies. The two delete actions are GET
 * requests with identifiers bound by parameter name. Filtering, ordering, paging and persistence,
 * to whatever extent they occur, live in the inherited methods, so an endpoint's behaviour is
 * changed here only by choosing a different inherited call.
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
    /// 风险点统计-风险管控措施-API
    /// </summary>
    [Route("api/HM/EvaluateResultRiskManagementMeasures")]
    public class EvaluateResultRiskManagementMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            // The full route is POST api/HM/EvaluateResultRiskManagementMeasures/Entities. The
            // KeywordFilter body is handed unchanged to WitEntities, which selects the returned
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
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The input type is identical to Entities. This endpoint exists only to route the same
            // KeywordFilter to WitOrderEntities instead.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This returns PagedActionResult rather than JsonActionResult. The paging input is
            // carried in the KeywordPageFilter body, and WitPaged builds the result.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered counterpart of Paged, taking the same KeywordPageFilter but
            // delegating to WitOrderPaged.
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
            // No body is read on this GET, so id is bound by name from the request, for example
            // .../Delete?id=abc, and passed to WitRealDelete unchanged.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES entity)
        {
            // The full record is bound from the JSON body, and the bool result is exactly
            // WitUpdate's outcome.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES> entity)
        {
            // Thanks to ?., a body that binds to null reaches WitBantchUpdate as null rather than
            // throwing at this point. Only the wrapper's Data member is used.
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
            // Every key arrives packed in a single string, and WitRealBatchDelete is responsible
            // for separating them.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // This reuses the KeywordFilter type of the list endpoints but yields one record,
            // selected by WitEntity.
            return WitEntity(filter: filter);
        }
    }
}

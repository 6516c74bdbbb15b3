/*
 * Exposes HTTP endpoints under api/HM/EvaluateResultRiskEquipment for
 * T_HM_EVALUATE_RESULT_RISK_EQUIPMENT records. The controller declares no fields and no logic of
 * its own. Each action takes its bound input and hands it straight to the matching Wit-prefixed
 * method inherited from AuthorizeApiController, then returns that method's result unchanged.
 * Queries and updates arrive as POST requests with JSON bodies. Both delete actions are GET
 * requests whose identifiers are bound by parameter name. Any filtering, ordering, paging or
 * persistence happens in the inherited methods, so changing an endpoint's behaviour here means
 * changing which inherited call it makes.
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
    /// 风险分析-装备风险-API
    /// </summary>
    [Route("api/HM/EvaluateResultRiskEquipment")]
    public class EvaluateResultRiskEquipmentController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // The full route is POST api/HM/EvaluateResultRiskEquipment/Entities. The
            // KeywordFilter is read from the JSON body and passed on untouched, so the list
            // returned is whatever WitEntities selects.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This takes the same KeywordFilter body as Entities and differs only in delegating to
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
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This returns PagedActionResult rather than JsonActionResult. The paging input
            // travels inside the KeywordPageFilter body, and WitPaged builds the paged result.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged counterpart of OrderEntities. It takes the same KeywordPageFilter
            // as Paged and differs only in calling WitOrderPaged.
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
            // Being a GET with no body, the id comes from the request by name, for example
            // .../Delete?id=abc, and is forwarded to WitRealDelete as received.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_EQUIPMENT entity)
        {
            // The whole record is deserialized from the JSON body, and the bool returned is
            // whatever WitUpdate reports.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT> entity)
        {
            // The null-conditional ?. means a body that binds to null sends null to
            // WitBantchUpdate instead of throwing here. Only the Data member of the wrapper is
            // forwarded.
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
            // ids is a single string, not an array. How it is split into separate keys is left to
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
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT> Get([FromBody] KeywordFilter filter)
        {
            // This single-record lookup takes the same KeywordFilter type as the list endpoints,
            // and WitEntity picks the one record returned.
            return WitEntity(filter: filter);
        }
    }
}

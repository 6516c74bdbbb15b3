/*
 * Exposes T_FM_RISK_TYPE_PROPORTION records at api/FM/RiskTypeProportion through thin actions.
 * Each action forwards its bound input to a helper inherited from
 * AuthorizeApiController<T_FM_RISK_TYPE_PROPORTION> and returns that helper's result unchanged.
 * Reads, paging and saves take JSON bodies via POST, and the two delete actions take their keys
 * from the query string via GET.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 风险类型分险系数
    /// </summary>
    [Route("api/FM/RiskTypeProportion")]
    public class RiskTypeProportionController : AuthorizeApiController<T_FM_RISK_TYPE_PROPORTION>
    {
        /// <summary>
        /// 风险类型分险系数列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_RISK_TYPE_PROPORTION>> Entities([FromBody]KeywordFilter filter)
        {
           // Handles POST api/FM/RiskTypeProportion/Entities: the body becomes a KeywordFilter and
           // is forwarded to WitEntities.
           return WitEntities(filter: filter);
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_RISK_TYPE_PROPORTION>> OrderEntities([FromBody]KeywordFilter filter)
        {
           // Has the same input as Entities, but calls WitOrderEntities.
           return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_RISK_TYPE_PROPORTION> Paged([FromBody]KeywordPageFilter pageFilter)
        {
           // Paging parameters arrive in a KeywordPageFilter body, and WitPaged produces the
           // PagedActionResult.
           return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_RISK_TYPE_PROPORTION> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
           // Has the same input shape as Paged, but the work goes to WitOrderPaged.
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
            // Since this is HttpGet without [FromBody], id binds from the query string (for
            // example Delete?id=...) and is forwarded unchanged.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_RISK_TYPE_PROPORTION entity)
        {
            // The whole body entity is passed to WitUpdate, and its bool is returned directly.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_RISK_TYPE_PROPORTION> entity)
        {
            // The BatchUpdateModel wrapper is unpacked to its Data member; with a null body, the
            // ?. operator sends null to WitBantchUpdate rather than failing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is bound from the query and passed through to WitRealBatchDelete
            // without parsing in this action.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 详情
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_RISK_TYPE_PROPORTION> Get([FromBody]KeywordFilter filter)
        {
           // Reuses the KeywordFilter input of Entities, but WitEntity yields a single record.
           return WitEntity(filter: filter);
        }
    }
}

/*
 * Exposes T_FO_CRUCIAL_LICENSE_DEAL_MEASURE records through endpoints under
 * api/FO/CrucialLicenseDealMeasure, with each action route joined on, so GET
 * api/FO/CrucialLicenseDealMeasure/Delete reaches Delete. Each action only does model binding,
 * then calls one inherited Wit-prefixed method of AuthorizeApiController for this entity type and
 * returns its result unchanged. Listing, paging, fetching, updating and deleting thus share the
 * base class's handling, and because the controller declares no fields, no state passes between
 * requests.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// 放行许可处置措施
    /// </summary>
    [Route("api/FO/CrucialLicenseDealMeasure")]
    public class CrucialLicenseDealMeasureController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>
    {
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            // Reads the KeywordFilter from the POST body and passes null as the first argument of
            // the inherited list call.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same input as Entities, with WitOrderEntities as the only difference.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging criteria arrive in the body, and the PagedActionResult from WitPaged is
            // returned directly.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Works exactly like Paged apart from calling WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string because the parameter is a plain string on a GET,
            // for example Delete?id=m3, and it is null when not supplied.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_DEAL_MEASURE entity)
        {
            // The entity deserialized from the body is forwarded as received, with no checks in
            // this controller.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> entity)
        {
            // A null batch body leads entity?.Data to forward null rather than throw; otherwise
            // the Data member alone is passed on.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Forwards the raw ids query-string value; any splitting of it is not done in this
            // action.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 通过id获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            // Fetches one record using a KeywordFilter from the body, the same input type Entities
            // uses.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Provides HTTP endpoints for T_FM_DEPARTMENT_PRODUCTION_UNIT records in which each action calls
 * exactly one inherited helper of AuthorizeApiController and returns that helper's result. Read
 * endpoints bind a KeywordFilter or KeywordPageFilter from the JSON body. Delete endpoints are GET
 * requests that take ids from the query string. Update endpoints bind the entity, or a
 * BatchUpdateModel wrapping entities, from the body. The base class's generic argument ties every
 * helper to this one entity type.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 定额管理/工时定额管理/部门维修_生产单元定额维护_T_FM_DEPARTMENT_PRODUCTION_UNIT
    /// </summary>
    [Route("api/FM/DepartmentProductionUnit")]
    public class DepartmentProductionUnitController : AuthorizeApiController<T_FM_DEPARTMENT_PRODUCTION_UNIT>
    {

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_PRODUCTION_UNIT>> Entities(
            [FromBody]KeywordFilter filter)
        {
            // Passes null as the first argument and the body-bound filter as the second, without
            // changing either.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_PRODUCTION_UNIT>> OrderEntities(
            [FromBody]KeywordFilter filter)
        {
            // Same filter input as Entities, delegated to WitOrderEntities rather than
            // WitEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_PRODUCTION_UNIT> Paged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Uses the paging filter and PagedActionResult, so a caller gets a paged result
            // instead of the JsonActionResult list returned by Entities.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_PRODUCTION_UNIT> OrderPaged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Same types as Paged; the request goes to WitOrderPaged instead.
            return WitOrderPaged(null, pageFilter);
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
            // The string id is a simple-type parameter on a GET action without a route
            // placeholder, so it is bound from the query string.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update(
            [FromBody]T_FM_DEPARTMENT_PRODUCTION_UNIT entity)
        {
            // The entity deserialized from the JSON body is forwarded directly; this action adds
            // no checks of its own.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate(
            [FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FM_DEPARTMENT_PRODUCTION_UNIT> entity)
        {
            // Only the wrapper's Data reaches the helper; the null-conditional access sends null
            // onward when the wrapper itself is null instead of throwing.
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
            // Takes every id in one query-string value and forwards it as a single string;
            // splitting it, if any, is up to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_PRODUCTION_UNIT> Get(
            [FromBody]KeywordFilter filter)
        {
            // Fetches a single record with the same filter type and null first argument used by
            // the list actions.
            return WitEntity(null, filter);
        }
    }
}

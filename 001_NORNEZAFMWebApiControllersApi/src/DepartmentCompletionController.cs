/*
 * Serves HTTP endpoints for T_FM_DEPARTMENT_COMPLETION records and does no work of its own: every
 * action hands its input straight to an inherited helper of AuthorizeApiController and returns
 * that helper's result. Reads and single-record lookups take a filter from the JSON body. Deletes
 * take ids from the query string of a GET request. Updates take the entity, or a batch wrapper,
 * from the body. The generic argument on the base class sets the entity type for every helper, so
 * changing it retargets all endpoints together.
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
    /// Each action's own Route is appended to this prefix, so the listing endpoint is reached at
    /// api/FM/DepartmentCompletion/Entities.
    /// </summary>
    [Route("api/FM/DepartmentCompletion")]
    public class DepartmentCompletionController : AuthorizeApiController<T_FM_DEPARTMENT_COMPLETION>
    {

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_COMPLETION>> Entities(
            [FromBody]KeywordFilter filter)
        {
            // Null is passed as the first argument and the bound filter is forwarded unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_COMPLETION>> OrderEntities(
            [FromBody]KeywordFilter filter)
        {
            // Takes the same inputs as Entities; the only difference is that they go to
            // WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_COMPLETION> Paged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter instead of a KeywordFilter and returns a PagedActionResult
            // instead of a JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_COMPLETION> OrderPaged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Mirrors Paged, but hands the page filter to WitOrderPaged.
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
            // This is a GET action with a plain string parameter and no route template for it, so
            // id is bound from the query string, as in Delete?id=value.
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
            [FromBody]T_FM_DEPARTMENT_COMPLETION entity)
        {
            // The entity is bound from the JSON body and passed on as is; nothing is checked here
            // first.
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
            [FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FM_DEPARTMENT_COMPLETION> entity)
        {
            // The null-conditional operator makes a missing wrapper pass null instead of throwing
            // here; only the wrapper's Data member is forwarded.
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
            // All ids arrive as one query-string value and are forwarded as one string; any
            // parsing of it is left to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_COMPLETION> Get(
            [FromBody]KeywordFilter filter)
        {
            // Returns a single entity rather than a collection, with null as the first argument as
            // in the list endpoints.
            return WitEntity(null, filter);
        }
    }
}

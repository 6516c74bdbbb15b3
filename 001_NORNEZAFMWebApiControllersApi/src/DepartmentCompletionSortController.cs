/*
 * Maps HTTP routes for T_FM_DEPARTMENT_COMPLETION_SORT records onto inherited helpers of
 * AuthorizeApiController, with each action making exactly one call and returning that call's
 * result. Read actions post a KeywordFilter or KeywordPageFilter in the JSON body. Delete actions
 * are GET requests whose ids come from the query string. Update actions post either one entity or
 * a BatchUpdateModel wrapper. Every helper works on the type given as the base class's generic
 * argument.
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
    /// Action routes combine with this prefix, for example api/FM/DepartmentCompletionSort/Paged
    /// for the paged listing.
    /// </summary>
    [Route("api/FM/DepartmentCompletionSort")]
    public class DepartmentCompletionSortController : AuthorizeApiController<T_FM_DEPARTMENT_COMPLETION_SORT>
    {

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_COMPLETION_SORT>> Entities(
            [FromBody]KeywordFilter filter)
        {
            // Forwards null as the first argument together with the posted filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_COMPLETION_SORT>> OrderEntities(
            [FromBody]KeywordFilter filter)
        {
            // Same signature and inputs as Entities; the call goes to WitOrderEntities instead of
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
        public PagedActionResult<T_FM_DEPARTMENT_COMPLETION_SORT> Paged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Uses the page-aware filter type and the paged result type rather than the plain ones
            // used by Entities.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_COMPLETION_SORT> OrderPaged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Identical in shape to Paged; only the base helper differs.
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
            // The id comes from the query string because the parameter is a simple string on a GET
            // action without a route placeholder.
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
            [FromBody]T_FM_DEPARTMENT_COMPLETION_SORT entity)
        {
            // The JSON body is deserialized into the entity and handed over without any check in
            // this method.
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
            [FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FM_DEPARTMENT_COMPLETION_SORT> entity)
        {
            // If the wrapper is null, the ?. operator yields null for Data instead of raising an
            // exception at this point.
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
            // The ids parameter is one query-string string; this method does not split or check
            // it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_COMPLETION_SORT> Get(
            [FromBody]KeywordFilter filter)
        {
            // Answers with a single record wrapped in JsonActionResult, using the same null first
            // argument as the list calls.
            return WitEntity(null, filter);
        }
    }
}

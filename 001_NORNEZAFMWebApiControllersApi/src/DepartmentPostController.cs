/*
 * Gives HTTP access to T_FM_DEPARTMENT_POST records by routing each action to one inherited
 * AuthorizeApiController helper and returning its result unchanged. Queries and single lookups
 * read a filter from the JSON body. Deletions use GET with query-string ids. Single and batch
 * updates read the entity or a BatchUpdateModel wrapper from the body. The entity type for all of
 * these comes from the base class's generic argument.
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
    /// Prefix shared by every action below, giving paths such as api/FM/DepartmentPost/Update.
    /// </summary>
    [Route("api/FM/DepartmentPost")]
    public class DepartmentPostController : AuthorizeApiController<T_FM_DEPARTMENT_POST>
    {

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_POST>> Entities(
            [FromBody]KeywordFilter filter)
        {
            // The filter posted in the body is passed through as is, alongside a null first
            // argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_POST>> OrderEntities(
            [FromBody]KeywordFilter filter)
        {
            // Accepts the same KeywordFilter as Entities but delegates to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_POST> Paged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Paging needs the KeywordPageFilter body type; the answer is a PagedActionResult, not
            // a JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_POST> OrderPaged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Same input and result types as Paged, routed to WitOrderPaged.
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
            // Bound from the query string, since a GET action with a bare string parameter has no
            // body to read it from.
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
            [FromBody]T_FM_DEPARTMENT_POST entity)
        {
            // Receives the full entity from the request body and forwards it with no checks in
            // between.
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
            [FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FM_DEPARTMENT_POST> entity)
        {
            // Only Data is taken from the wrapper; with a null wrapper the null-conditional access
            // sends null onward instead of throwing.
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
            // Expects every id inside one query-string value, which is handed to
            // WitRealBatchDelete without being parsed here.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_POST> Get(
            [FromBody]KeywordFilter filter)
        {
            // Looks up a single record through the same filter type as the list endpoints, again
            // passing null first.
            return WitEntity(null, filter);
        }
    }
}

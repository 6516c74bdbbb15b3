/*
 * Exposes T_HM_TASK_ANALYZE_DETAIL_FILE records through HTTP endpoints, and each endpoint only
 * forwards its bound input to one helper inherited from AuthorizeApiController and returns that
 * helper's result. The class holds no fields, so no call depends on another. Filters and entities
 * come from the JSON body, while delete ids come from the query string.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Web;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Enums;
using System.Linq.Expressions;
namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes are joined to this prefix, so for example Paged is reached at
    /// api/HM/TaskAnalyzeDetailFile/Paged.
    /// </summary>
    [Route("api/HM/TaskAnalyzeDetailFile")]
    public class TaskAnalyzeDetailFileController : AuthorizeApiController<T_HM_TASK_ANALYZE_DETAIL_FILE>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_TASK_ANALYZE_DETAIL_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The body-bound filter goes to WitEntities after a null first argument, and nothing
            // is added before the result is returned.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序后列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_TASK_ANALYZE_DETAIL_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Does the same as Entities, but routes the call to the ordering variant of the
            // helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页后列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_TASK_ANALYZE_DETAIL_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is read from the body, and the paged result type is returned exactly
            // as WitPaged builds it.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取排序及分页后列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_TASK_ANALYZE_DETAIL_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sorts and pages in one call, passing the same null first argument as the other read
            // actions.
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
            // The id is a plain string taken from the query string, for example Delete?id=abc,
            // because the route has no {id} segment.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_TASK_ANALYZE_DETAIL_FILE entity)
        {
            // The whole entity is deserialized from the body and handed to WitUpdate, which
            // decides the bool result.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_HM_TASK_ANALYZE_DETAIL_FILE> entity)
        {
            // The null-conditional operator sends null onward when the bound model is null,
            // instead of raising an exception in this action.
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
            // Passes the single ids string to WitRealBatchDelete exactly as received.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_TASK_ANALYZE_DETAIL_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_HM_TASK_ANALYZE_DETAIL_FILE through WitEntity, using the same body
            // filter shape as the list endpoints.
            return WitEntity(null, filter);
        }

    }
}

/*
 * Serves T_HM_TASK_ANALYZE_DETAIL records over HTTP by turning each request into a single call on
 * a helper inherited from AuthorizeApiController, so the class keeps no state or data logic of its
 * own. Reads take a JSON body filter, writes take the entity or its Data list from the body, and
 * deletes take ids from the query string.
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
    /// Each action route is appended to this prefix, so Entities answers at
    /// api/HM/TaskAnalyzeDetail/Entities, and changing the prefix moves every endpoint below.
    /// </summary>
    [Route("api/HM/TaskAnalyzeDetail")]
    public class TaskAnalyzeDetailController : AuthorizeApiController<T_HM_TASK_ANALYZE_DETAIL>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_TASK_ANALYZE_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter is bound from the JSON request body and passed after a null first
            // argument, and the helper's result is returned unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序后列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_TASK_ANALYZE_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities but sends it to the ordering helper instead.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页后列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_TASK_ANALYZE_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values travel inside pageFilter, which is bound from the request body.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取排序及分页后列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_TASK_ANALYZE_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Combines ordering with paging, using the same null first argument as Paged.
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
            // The route has no {id} segment, so id binds from the query string, for example
            // Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_TASK_ANALYZE_DETAIL entity)
        {
            // The bool result comes straight from WitUpdate, and this action adds no checks of its
            // own.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_HM_TASK_ANALYZE_DETAIL> entity)
        {
            // If the bound model is null, ?. hands WitBantchUpdate a null instead of throwing
            // here.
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
            // All ids arrive as one query-string value and are forwarded without being split or
            // checked.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_TASK_ANALYZE_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Looks up a single record with the same body filter and null first argument that the
            // list actions use.
            return WitEntity(null, filter);
        }

    }
}

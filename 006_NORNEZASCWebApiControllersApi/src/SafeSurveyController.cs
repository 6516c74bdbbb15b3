/*
 * Exposes HTTP endpoints under api/SE/SafeSurvey for T_SE_SAFE_SURVEY records. Each action
 * forwards in one line to a helper inherited from AuthorizeApiController<T_SE_SAFE_SURVEY>. The
 * list, ordered-list, paged, ordered-paged and single-record reads take a filter from the JSON
 * body and pass null as the helper's first argument. Update and batch update take records from the
 * body, while delete and batch delete are GET actions that read ids from the query string. The
 * controller declares no fields, so validation, ordering and persistence rules come from the base
 * helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Autofac;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.Storage;
using System.Linq.Expressions;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// The class route is joined to each action's Route, so Entities is reached at
    /// api/SE/SafeSurvey/Entities. The generic argument sets the record type that the inherited Wit
    /// helpers work with.
    /// </summary>
    [Route("api/SE/SafeSurvey")]
    public class SafeSurveyController : AuthorizeApiController<T_SE_SAFE_SURVEY>
    {

        #region 基本操作
        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY>> Entities([FromBody] KeywordFilter filter)
        {

            // The filter is bound from the request body and forwarded unchanged, with null as the
            // first argument, so the list returned is whatever WitEntities produces for that
            // filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY>> OrderEntities([FromBody] KeywordFilter filter)
        {

            // This follows the same pattern as Entities but goes through WitOrderEntities, so any
            // ordering comes from that helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_SAFE_SURVEY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter carries the paging input, and the paged result comes back from
            // WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_SAFE_SURVEY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged counterpart of OrderEntities: it passes null and the page filter
            // to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id">实体id</param>
        /// <returns>是否删除成功</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because the action is HTTP GET, id is bound from the query string, as in
            // api/SE/SafeSurvey/Delete?id=<value>, and passed to WitRealDelete unchanged.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体类</param>
        /// <returns>更新是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_SAFE_SURVEY entity)
        {
            // The whole record from the body goes to WitUpdate, and its boolean result is
            // returned.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">批量更新的模型</param>
        /// <returns>批量更新是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SE_SAFE_SURVEY> entity)
        {
            // The ?. operator sends null to WitBantchUpdate when the body is missing, instead of
            // throwing here. Otherwise only the Data member of the batch model is forwarded.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ids">实体id</param>
        /// <returns>是否删除成功</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string string, and any splitting into separate ids is left
            // to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体
        /// </summary>
        /// <param name="filter">查询过滤器</param>
        /// <returns>实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_SAFE_SURVEY> Get([FromBody] KeywordFilter filter)
        {
            // This returns one record rather than a list, using the same null-plus-body-filter
            // call shape as the list actions.
            return WitEntity(null, filter);
        }



        #endregion
    }
}

/*
 * Handles HTTP endpoints under api/SE/SafeSurveyListPoint for T_SE_SAFE_SURVEY_LIST_POINT records.
 * It forwards every action to one helper inherited from
 * AuthorizeApiController<T_SE_SAFE_SURVEY_LIST_POINT>. List, ordered-list, paged, ordered-paged
 * and single reads bind a filter from the JSON body and pass null ahead of it. Update and batch
 * update bind records from the body, while delete and batch delete use GET with ids in the query
 * string. With no fields of its own, the controller leaves validation, ordering and storage to
 * those base helpers.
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
    /// Action routes are appended here, so the paged list lives at
    /// api/SE/SafeSurveyListPoint/Paged. The generic argument decides the record type that the
    /// inherited Wit helpers use.
    /// </summary>
    [Route("api/SE/SafeSurveyListPoint")]
    public class SafeSurveyListPointController : AuthorizeApiController<T_SE_SAFE_SURVEY_LIST_POINT>
    {

        #region 基本操作
        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY_LIST_POINT>> Entities([FromBody] KeywordFilter filter)
        {

            // A null first argument and the body filter go to WitEntities, whose list is returned
            // as is.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY_LIST_POINT>> OrderEntities([FromBody] KeywordFilter filter)
        {

            // This matches Entities in shape but calls WitOrderEntities, which is where any list
            // ordering is chosen.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_SAFE_SURVEY_LIST_POINT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging input in pageFilter is interpreted by WitPaged; this action only binds it
            // from the body.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_SAFE_SURVEY_LIST_POINT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged counterpart of OrderEntities: WitOrderPaged gets null and the page
            // filter.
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
            // Because the action is GET, id is taken from the query string, for example
            // Delete?id=<value>, and forwarded unchanged to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体类</param>
        /// <returns>更新是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_SAFE_SURVEY_LIST_POINT entity)
        {
            // WitUpdate receives the complete record from the body, and its boolean result is sent
            // back.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">批量更新的模型</param>
        /// <returns>批量更新是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SE_SAFE_SURVEY_LIST_POINT> entity)
        {
            // The ?. operator forwards null to WitBantchUpdate when the body cannot be bound,
            // avoiding an exception at this line. Otherwise only Data is passed.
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
            // All ids share one query-string value, which WitRealBatchDelete receives as a single
            // string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体
        /// </summary>
        /// <param name="filter">查询过滤器</param>
        /// <returns>实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_SAFE_SURVEY_LIST_POINT> Get([FromBody] KeywordFilter filter)
        {
            // This fetches one record for the body filter, with the same null first argument as
            // the list reads.
            return WitEntity(null, filter);
        }



        #endregion
    }
}

/*
 * Serves HTTP endpoints under api/SE/SafeSurveyListDepartment for T_SE_SAFE_SURVEY_LIST_DEPARTMENT
 * records. Each action is a thin pass-through to a helper inherited from AuthorizeApiController of
 * that type. Reads take a KeywordFilter or KeywordPageFilter from the JSON body and pass null as
 * the first helper argument. Writes take records, or a batch model, from the body. Deletes are GET
 * requests that carry ids in the query string. With no fields declared here, all data access,
 * ordering and paging behaviour is decided by the base helpers.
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
    /// Action routes are appended to this prefix, giving for example
    /// api/SE/SafeSurveyListDepartment/OrderPaged. The generic argument fixes the record type that
    /// the inherited Wit helpers operate on.
    /// </summary>
    [Route("api/SE/SafeSurveyListDepartment")]
    public class SafeSurveyListDepartmentController : AuthorizeApiController<T_SE_SAFE_SURVEY_LIST_DEPARTMENT>
    {

        #region 基本操作
        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY_LIST_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {

            // The body filter is passed straight through with a null first argument, and the
            // result is the list WitEntities builds.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY_LIST_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {

            // The call shape matches Entities, but it goes to WitOrderEntities, so any ordering of
            // the list is decided there.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_SAFE_SURVEY_LIST_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging values in pageFilter are handled entirely by WitPaged; this action only
            // binds the filter from the body.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_SAFE_SURVEY_LIST_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This pairs with OrderEntities for paged output: null and the page filter go to
            // WitOrderPaged.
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
            // id comes from the query string because this is a GET action, for example
            // Delete?id=<value>, and is handed to WitRealDelete as is.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体类</param>
        /// <returns>更新是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_SAFE_SURVEY_LIST_DEPARTMENT entity)
        {
            // The record bound from the body is passed whole to WitUpdate, whose boolean result
            // becomes the response.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">批量更新的模型</param>
        /// <returns>批量更新是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SE_SAFE_SURVEY_LIST_DEPARTMENT> entity)
        {
            // If the body does not bind, entity is null and ?. forwards null to WitBantchUpdate
            // rather than throwing here. Otherwise only the batch model's Data member is passed.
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
            // All ids travel in one query-string value, and WitRealBatchDelete receives that
            // string unsplit.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体
        /// </summary>
        /// <param name="filter">查询过滤器</param>
        /// <returns>实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_SAFE_SURVEY_LIST_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            // This yields a single record for the body filter, using the same null first argument
            // as the list reads.
            return WitEntity(null, filter);
        }



        #endregion
    }
}

/*
 * Provides HTTP endpoints under api/SE/SafeSurveyListFile for T_SE_SAFE_SURVEY_LIST_FILE records.
 * Every action hands its input to one helper inherited from
 * AuthorizeApiController<T_SE_SAFE_SURVEY_LIST_FILE>. Query actions read a keyword filter, or a
 * paged keyword filter, from the JSON body and pass null ahead of it. Update and batch update bind
 * records from the body, and single and batch delete bind ids from the query string of a GET
 * request. No fields are declared here, so the outcome of each call rests on the base helpers.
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
    /// Each action's Route is added under this prefix, for example api/SE/SafeSurveyListFile/Get.
    /// The generic argument tells the inherited Wit helpers which record type they handle.
    /// </summary>
    [Route("api/SE/SafeSurveyListFile")]
    public class SafeSurveyListFileController : AuthorizeApiController<T_SE_SAFE_SURVEY_LIST_FILE>
    {

        #region 基本操作
        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY_LIST_FILE>> Entities([FromBody] KeywordFilter filter)
        {

            // The filter from the body goes to WitEntities together with a null first argument,
            // and that helper's list is returned unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询实体列表
        /// </summary> 
        /// <param name="filter">查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_SAFE_SURVEY_LIST_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {

            // This is the same call as Entities, but routed to WitOrderEntities, which decides how
            // the list is ordered.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_SAFE_SURVEY_LIST_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The action binds KeywordPageFilter from the body and leaves page selection and
            // counting to WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体列表
        /// </summary> 
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_SAFE_SURVEY_LIST_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged form of OrderEntities: null and pageFilter are forwarded to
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
            // As a GET action, it takes id from the query string, for example Delete?id=<value>,
            // and passes it unchanged to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体类</param>
        /// <returns>更新是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_SAFE_SURVEY_LIST_FILE entity)
        {
            // The full record from the request body is given to WitUpdate, and its boolean outcome
            // is returned.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">批量更新的模型</param>
        /// <returns>批量更新是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SE_SAFE_SURVEY_LIST_FILE> entity)
        {
            // A missing or unbindable body leaves entity null, and ?. then passes null to
            // WitBantchUpdate instead of raising an exception here. Otherwise Data alone is
            // forwarded.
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
            // The single ids query value is forwarded as one string, so separating the ids is up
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
        public JsonActionResult<T_SE_SAFE_SURVEY_LIST_FILE> Get([FromBody] KeywordFilter filter)
        {
            // This gives back one record instead of a list, using the null-plus-filter call shared
            // by the read actions.
            return WitEntity(null, filter);
        }



        #endregion
    }
}

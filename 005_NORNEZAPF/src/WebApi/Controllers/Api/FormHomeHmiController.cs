/*
 * Provides api/PF/FormHomeHmi endpoints over T_PF_FORM_HOME_HMI records; each of the nine actions
 * delegates to an inherited Wit* helper of AuthorizeApiController and returns its result without
 * change. Because the class keeps no state of its own, querying, paging, saving and deleting are
 * all carried out by the base class. Query and update actions accept JSON bodies over POST, and
 * the delete actions accept query-string ids over GET. Any action can be called on its own.
 */
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData.Domain.Entities;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using StackExchange.Redis;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 首页数据信息
    /// </summary>
    [Route("api/PF/FormHomeHmi")]
    public class FormHomeHmiController : AuthorizeApiController<T_PF_FORM_HOME_HMI>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_HOME_HMI>> Entities([FromBody] KeywordFilter filter)
        {
            // Only the KeywordFilter bound from the body, plus a null first argument, goes into
            // WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序后的实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_HOME_HMI>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Passes the arguments Entities passes, but routes them to WitOrderEntities for the
            // ordered list.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FORM_HOME_HMI> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter from the body holds the paging input, and WitPaged gets it with
            // null as the first argument.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取排序后的实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FORM_HOME_HMI> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same arguments as Paged; the page comes from WitOrderPaged instead.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">实体Id</param>
        /// <returns>操作是否成功</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // A GET action binds id from the query, such as Delete?id=abc, since it has no
            // [FromBody], and an omitted id is null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FORM_HOME_HMI entity)
        {
            // The body deserializes into a complete T_PF_FORM_HOME_HMI, which is handed to
            // WitUpdate, and its bool result is returned.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_FORM_HOME_HMI> entity)
        {
            // Reading Data through ?. turns a null or missing body into a null argument instead of
            // a NullReferenceException here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">实体id数组</param>
        /// <returns>操作是否成功</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // This action leaves ids as one raw string, and WitRealBatchDelete is where it gets
            // broken into individual ids.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FORM_HOME_HMI> Get([FromBody] KeywordFilter filter)
        {
            // Fetches a single record via WitEntity, with the same null first argument and body
            // filter as Entities.
            return WitEntity(null, filter);
        }
    }
}

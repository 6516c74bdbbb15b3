/*
 * Serves api/PF/FormHomeChart for T_PF_FORM_HOME_CHART records through nine thin actions, each of
 * which hands its bound input to one inherited Wit* helper of AuthorizeApiController and returns
 * that result as is. No fields or shared state exist here, so filtering, ordering, paging and
 * storage belong to the base class. List, page, get and update actions are POST with JSON bodies,
 * and both deletes are GET with ids taken from the query string. There is no required call order.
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
    /// 首页图表信息
    /// </summary>
    [Route("api/PF/FormHomeChart")]
    public class FormHomeChartController : AuthorizeApiController<T_PF_FORM_HOME_CHART>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_HOME_CHART>> Entities([FromBody] KeywordFilter filter)
        {
            // A null first argument plus the body's KeywordFilter are all that WitEntities
            // receives from this action.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序后的实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_HOME_CHART>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same inputs as Entities, but WitOrderEntities is the helper that builds the
            // ordered result.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FORM_HOME_CHART> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page settings come inside KeywordPageFilter from the body, and WitPaged receives it
            // alongside a null first argument.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取排序后的实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FORM_HOME_CHART> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged argument for argument, with WitOrderPaged in place of WitPaged.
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
            // id carries no [FromBody], so this GET binds it from the query, such as
            // Delete?id=abc, and leaves it null when absent.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FORM_HOME_CHART entity)
        {
            // The full chart entity is deserialized from the body, and WitUpdate's bool becomes
            // the response unchanged.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_FORM_HOME_CHART> entity)
        {
            // If the body is absent or null, entity?.Data yields null for WitBantchUpdate rather
            // than throwing a NullReferenceException in this action.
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
            // The whole ids string is forwarded untouched, and any splitting into separate ids
            // happens inside WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FORM_HOME_CHART> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity through WitEntity, using the same null first argument and body
            // filter that Entities uses for a list.
            return WitEntity(null, filter);
        }
    }
}

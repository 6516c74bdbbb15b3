/*
 * Serves HTTP endpoints for T_PF_APP_VERSION records. Each action hands its input straight to a
 * helper inherited from AuthorizeApiController and returns that helper's result unchanged, so all
 * querying, paging, persistence and authorization logic sits in the base class. Attribute routing
 * joins the class prefix with each action route; for example, Route("Entities") answers POST
 * api/PF/AppVersion/Entities. Query actions read their filter from the JSON body, while the two
 * GET delete actions take their key from the query string. The controller holds no state of its
 * own between calls.
 */
using NORNEZA.BaseData.Domain.Entities.T4;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// app的版本信息
    /// </summary>
    [Route("api/PF/AppVersion")]
    public class AppVersionController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION>
    {
        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument, as every query action in this class does, and
            // returns whatever WitEntities produces.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same body shape as Entities and differs only in the helper it calls, so
            // any ordering is decided in the base class.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter instead of a KeywordFilter and returns a PagedActionResult
            // rather than a JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered counterpart of Paged, with the same input and result types.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="id">删除条件</param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is bound from the query string, so GET api/PF/AppVersion/Delete?id=abc passes
            // "abc" to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION entity)
        {
            // The whole entity is read from the JSON body, and WitUpdate reports the outcome as a
            // bool.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION> entity)
        {
            // Because of entity?.Data, a null request body reaches WitBantchUpdate as null instead
            // of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除方法
        /// </summary>
        /// <param name="ids">删除条件</param>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as a single query-string value, and WitRealBatchDelete decides how it
            // maps to individual records.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询方法
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>单个对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity rather than a collection, built from the same KeywordFilter body
            // that Entities uses.
            return WitEntity(null, filter);
        }

    }
}

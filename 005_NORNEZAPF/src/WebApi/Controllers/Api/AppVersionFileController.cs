/*
 * Gives T_PF_APP_VERSION_FILE records the same set of HTTP endpoints by forwarding each request to
 * a generic helper from AuthorizeApiController. The controller adds no logic of its own, so
 * filtering, sorting, paging, saving and deleting all happen in that base class. Routes combine
 * the class prefix with the action route; for example, the Paged action answers POST
 * api/PF/AppVersionFile/Paged. Filters and entities come from the JSON body, delete keys come from
 * the query string, and nothing is kept between requests.
 */
using NORNEZA.BaseData.Domain.Entities.T4;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// app的文件信息
    /// </summary>
    [Route("api/PF/AppVersionFile")]
    public class AppVersionFileController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE>
    {
        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Every query action here passes null as the first argument to its helper, and this
            // one returns the WitEntities result as is.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter input as Entities and differs only by calling
            // WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged actions read a KeywordPageFilter and wrap their output in a
            // PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered variant of Paged and forwards to WitOrderPaged.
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
            // Because the action is GET, id comes from the query string, as in Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE entity)
        {
            // The entity is bound from the request body, and the bool result comes from WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE> entity)
        {
            // The null-conditional operator lets an empty body pass null to WitBantchUpdate
            // instead of failing on .Data.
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
            // The raw ids string is passed on unparsed, and WitRealBatchDelete interprets it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询方法
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>单个对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single T_PF_APP_VERSION_FILE matched by the body filter rather than a
            // list.
            return WitEntity(null, filter);
        }

    }
}

/*
 * Serves T_PF_CLIENT_SCOPES records over HTTP through actions that each delegate to a single
 * helper inherited from AuthorizeApiController. The helpers perform the filtering, ordering,
 * paging, saving and deleting, while this controller only binds the input and returns the helper's
 * result. Body-bound filters drive the reads, body-bound entities drive the updates, and
 * query-string keys drive the GET deletes, with no state shared between calls.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// The prefix joins each action route, so OrderPaged answers POST
    /// api/PF/ClientScopes/OrderPaged, and the generic argument ties every helper to
    /// T_PF_CLIENT_SCOPES.
    /// </summary>
    [Route("api/PF/ClientScopes")]
    public class ClientScopesController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES>
    {
        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument, as every query action in this class does, and
            // returns the WitEntities result directly.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same input as Entities and switches only the helper, to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter and returns a PagedActionResult instead of a plain list.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered variant of Paged, and it forwards to WitOrderPaged.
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
            // A GET to Delete?id=abc hands "abc" straight to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES entity)
        {
            // The JSON body binds to a full T_PF_CLIENT_SCOPES, and WitUpdate provides the bool
            // result.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES> entity)
        {
            // A null body yields a null Data argument through ?. rather than an exception.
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
            // The ids value from the query string goes to WitRealBatchDelete as is.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询方法
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>单个对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<NORNEZA.BaseData.Domain.Entities.T_PF_CLIENT_SCOPES> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single T_PF_CLIENT_SCOPES chosen by the KeywordFilter in the body.
            return WitEntity(null, filter);
        }

    }
}

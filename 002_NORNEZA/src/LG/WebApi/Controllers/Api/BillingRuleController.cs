/*
 * Exposes HTTP endpoints for billing rule master records, each a one-line pass-through to the
 * generic helpers of AuthorizeApiController typed to T_OP_BILLING_RULE. No endpoint adds
 * conditions of its own: the read endpoints pass null as their first argument, so results depend
 * only on the posted filter and the base helpers.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// 收费计费规则主数据
    /// </summary>
    [Route("api/OP/BillingRule")]
    public class BillingRuleController : AuthorizeApiController<T_OP_BILLING_RULE>
    {

        #region 收费计费规则主数据   新增修改删除
        /// <summary>
        ///收费计费规则主数据 列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_BILLING_RULE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null and the posted keyword filter, so nothing narrows the list beyond that
            // filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 收费计费规则主数据 列表(有序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_BILLING_RULE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, handed to the ordered variant of the helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 收费计费规则主数据 分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_BILLING_RULE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging settings travel in the posted page filter; nothing else is added here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 收费计费规则主数据 分页列表(有序)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]        
        public PagedActionResult<T_OP_BILLING_RULE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, with the same null first argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 收费计费规则主数据 物理删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id arrives on the query string of a GET request.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 收费计费规则主数据 新增修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_BILLING_RULE entity)
        {
            // One endpoint handles both new and changed records; the helper receives the posted
            // entity unchanged.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 收费计费规则主数据 批量新增修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_BILLING_RULE> entity)
        {
            // The null-conditional operator passes null to the helper when the request body is
            // missing.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 收费计费规则主数据 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids arrive as one query-string value and are passed on unchanged.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 收费计费规则主数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_BILLING_RULE> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record matched by the posted filter, with null as the first
            // argument.
            return WitEntity(null, filter);
        }
        #endregion
    }

}

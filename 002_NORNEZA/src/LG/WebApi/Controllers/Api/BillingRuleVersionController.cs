/*
 * Exposes HTTP endpoints for billing rule version records, each a one-line pass-through to the
 * generic helpers of AuthorizeApiController typed to T_OP_BILLING_RULE_VERSION. Routes and call
 * shapes match the billing rule controller, so clients use the same pattern with only the entity
 * type changed.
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
    /// 计费规则-规则版本
    /// </summary>
    [Route("api/OP/BillingRuleVersion")]
    public class BillingRuleVersionController : AuthorizeApiController<T_OP_BILLING_RULE_VERSION>
    {

        #region 计费规则-规则版本   新增修改删除
        /// <summary>
        ///计费规则-规则版本 列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_BILLING_RULE_VERSION>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null and the posted keyword filter, so the list is limited only by that
            // filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 计费规则-规则版本 列表(有序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_BILLING_RULE_VERSION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, handed to the ordered variant of the helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 计费规则-规则版本 分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_BILLING_RULE_VERSION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging settings come from the posted page filter; this action adds nothing.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 计费规则-规则版本 分页列表(有序)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]        
        public PagedActionResult<T_OP_BILLING_RULE_VERSION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, with the same null first argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 计费规则-规则版本 物理删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The version id arrives on the query string of a GET request.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 计费规则-规则版本 新增修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_BILLING_RULE_VERSION entity)
        {
            // One endpoint serves both new and changed versions; the posted entity goes to the
            // helper as is.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 计费规则-规则版本 批量新增修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_BILLING_RULE_VERSION> entity)
        {
            // The null-conditional operator passes null to the helper when the request body is
            // missing.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 计费规则-规则版本 批量删除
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
        /// 计费规则-规则版本
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_BILLING_RULE_VERSION> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single version matched by the posted filter, with null as the first
            // argument.
            return WitEntity(null, filter);
        }
        #endregion
    }

}

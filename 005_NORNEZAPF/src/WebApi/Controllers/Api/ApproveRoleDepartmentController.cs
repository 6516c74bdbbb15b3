/*
 * Maps HTTP requests for T_PF_APPROVE_ROLE_DEPARTMENT rows onto generic helpers inherited from
 * AuthorizeApiController, which own every query, update and delete. Each action is a single
 * forwarding call, so changing behaviour means changing the base class or overriding a helper, not
 * editing these bodies. Attribute routing builds URLs from the class prefix and action name; for
 * example, Get answers POST api/PF/ApproveRoleDepartment/Get. Request filters and entities are
 * bound from JSON, the delete keys from the query string, and the controller holds no fields.
 */
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 职权与部门关系表
    /// </summary>
    [Route("api/PF/ApproveRoleDepartment")]
    public class ApproveRoleDepartmentController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT>
    {
        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument, as every query action in this controller does,
            // and returns the WitEntities result directly.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The input is the same as for Entities; only the helper changes, to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Pages take a KeywordPageFilter and return a PagedActionResult rather than a
            // JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered paging variant, and it forwards the same filter to
            // WitOrderPaged.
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
            // A request such as GET api/PF/ApproveRoleDepartment/Delete?id=abc hands "abc" to
            // WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT entity)
        {
            // The JSON body binds to a full T_PF_APPROVE_ROLE_DEPARTMENT, and WitUpdate supplies
            // the bool outcome.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT> entity)
        {
            // Only the Data member of the wrapper is forwarded, and it becomes null when the body
            // itself is null.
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
            // The single ids query value goes to WitRealBatchDelete untouched.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询方法
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>单个对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity selected by the same kind of KeywordFilter body that the list
            // actions accept.
            return WitEntity(null, filter);
        }

    }
}

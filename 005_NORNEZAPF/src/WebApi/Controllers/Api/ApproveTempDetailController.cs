/*
 * Serves T_PF_APPROVE_TEMP_DETAIL records over HTTP through thin actions, each of which returns
 * the result of one helper from AuthorizeApiController. All data access, sorting, paging and
 * authorization live in that base class, and this class keeps no state. Query actions read a
 * KeywordFilter or KeywordPageFilter from the JSON body, update actions read entities from the
 * body, and the GET delete actions read their keys from the query string.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each action's Route, this prefix yields URLs such as
    /// api/PF/ApproveTempDetail/Get, and the generic argument ties every inherited helper to
    /// T_PF_APPROVE_TEMP_DETAIL.
    /// </summary>
    [Route("api/PF/ApproveTempDetail")]
    public class ApproveTempDetailController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL>
    {
        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument, as every query action here does, and returns the
            // WitEntities result unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="filter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only by calling WitOrderEntities, so any ordering is
            // determined by the base class.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 动态查询(无排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged queries take a KeywordPageFilter and return a PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 动态查询(排序)
        /// </summary>
        /// <param name="pageFilter">动态查询条件</param>
        /// <returns>集合对象</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered counterpart of Paged and forwards to WitOrderPaged.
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
            // id is bound from the query string, so Delete?id=abc passes "abc".
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL entity)
        {
            // The entity is taken from the request body, and WitUpdate reports the result as a
            // bool.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL> entity)
        {
            // entity?.Data turns a null body into a null argument for WitBantchUpdate instead of
            // an exception here.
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
            // The ids string is forwarded as received, and WitRealBatchDelete decides how to split
            // or match it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询方法
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>单个对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE_TEMP_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record selected by the body filter rather than a collection.
            return WitEntity(null, filter);
        }

    }
}

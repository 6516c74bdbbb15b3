/*
 * Publishes api/BI/SystemRunSummary actions that list, page, fetch, update and delete
 * T_BI_SYSTEM_RUN_SUMMARY records, a type imported from the Entities.SC.BI namespace rather than
 * Entities.BI. Each action forwards its bound input in one statement to an inherited
 * AuthorizeApiController helper, so the querying and persistence rules live in the base class. The
 * class has no fields, so its actions share no state of their own.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 每日系统统计表
    /// </summary>
    [Route("api/BI/SystemRunSummary")]
    public class SystemRunSummaryController : AuthorizeApiController<T_BI_SYSTEM_RUN_SUMMARY>
    {
        #region 核心业务接口
        /// <summary>
        /// 查询每日系统统计表列表
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_SYSTEM_RUN_SUMMARY>> Entities([FromBody] KeywordFilter filter)
        {
            // This answers POST api/BI/SystemRunSummary/Entities. Null goes in as the first helper
            // argument and the client filter as the second.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按设置的排序列表查询每日系统统计表列表
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_SYSTEM_RUN_SUMMARY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical to Entities apart from calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询每日系统统计表列表
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_SYSTEM_RUN_SUMMARY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Reads a KeywordPageFilter and returns a PagedActionResult, not a plain list.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 按设置的排序列表查询每日系统统计表分页列表
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_SYSTEM_RUN_SUMMARY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged counterpart of OrderEntities, which also passes null as the first
            // argument.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除每日系统统计表记录
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because the action is bound to GET, id comes from the query string or route values,
            // and this method does not check it before forwarding.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新每日系统统计表记录
        /// </summary>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_SYSTEM_RUN_SUMMARY entity)
        {
            // The entity from the JSON body goes to WitUpdate exactly as bound.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新每日系统统计表记录
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_BI_SYSTEM_RUN_SUMMARY> entity)
        {
            // With ?., a null batch model leads to null being passed on rather than an exception
            // at this point.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除多个每日系统统计表记录
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // One ids string stands for several records, and this action parses none of it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询指定标识的每日系统统计表记录
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_SYSTEM_RUN_SUMMARY> Get([FromBody] KeywordFilter filter)
        {
            // The target record is found by a filter posted in the body, not by an id parameter as
            // in Delete.
            return WitEntity(null, filter);
        }

        #endregion

    }
}

/*
 * Maps api/BI/Runlog actions for reading, paging, updating and deleting T_BI_RUNLOG records. Every
 * action is a one-line delegation to an inherited AuthorizeApiController helper, which does the
 * real work. The class declares no fields, so the actions share nothing here.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 日志表
    /// </summary>
    [Route("api/BI/Runlog")]
    public class RunlogController : AuthorizeApiController<T_BI_RUNLOG>
    {
        #region 核心业务接口

        /// <summary>
        /// 查询日志表列表
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_RUNLOG>> Entities([FromBody] KeywordFilter filter)
        {
            // Answers POST api/BI/Runlog/Entities. The helper's first argument is null and the
            // filter from the body is forwarded as is.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按设置的排序列表查询日志表列表
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_RUNLOG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The only difference from Entities is the WitOrderEntities call.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询日志表列表
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_RUNLOG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter and returns a PagedActionResult instead of a plain list.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 按设置的排序列表查询日志表分页列表
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_RUNLOG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged variant of OrderEntities, with the same null first argument.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除日志表记录
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because the action is bound to GET, id arrives through the query string or route and
            // is passed on unchecked.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新日志表记录
        /// </summary>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_RUNLOG entity)
        {
            // The log entity deserialized from the body goes to WitUpdate without changes.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新日志表记录
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_BI_RUNLOG> entity)
        {
            // Through ?., a null model gives WitBantchUpdate a null argument rather than an
            // exception here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除多个日志表记录
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Several records are named in one ids string, and no parsing happens at this level.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询指定标识的日志表记录
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_RUNLOG> Get([FromBody] KeywordFilter filter)
        {
            // Finds the record through a body filter rather than through an id parameter as in
            // Delete.
            return WitEntity(null, filter);
        }

        #endregion

    }
}

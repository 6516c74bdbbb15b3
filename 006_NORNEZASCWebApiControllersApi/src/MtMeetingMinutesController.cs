/*
 * Handles HTTP requests under api/SC/MtMeetingMinutes for T_SC_MT_MEETING_MINUTES records by
 * passing each bound input to one inherited AuthorizeApiController helper and returning its result
 * unchanged. Query actions, paged or not and sorted or not, are POSTs with the filter in the JSON
 * body, and fetching a single record works the same way. Delete and BatchDelete are GETs that take
 * ids from the query string. The class holds no state, so its actions are independent of one
 * another.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{

    /// <summary>
    /// 会议纪要 控制器
    /// </summary>
    [Route("api/SC/MtMeetingMinutes")]
    public class MtMeetingMinutesController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES>
    {
        /// <summary>
        /// 实体列表查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES>> Entities([FromBody] KeywordFilter filter)
        {
            // Resolves to POST api/SC/MtMeetingMinutes/Entities, with null passed before the
            // filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 实体排序列表查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities, and the sort is applied by the helper, not here.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 实体分页查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values inside pageFilter are forwarded without bounds checks.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 实体分页排序查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sends the paged filter to the ordered paging helper.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id binds from the query string, for example Delete?id=abc, and a missing id
            // becomes null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_MINUTES entity)
        {
            // The record comes whole from the JSON body and is not validated here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_MINUTES> entity)
        {
            // Only Data is passed, and the null-conditional turns a missing body into a null
            // argument instead of an exception.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除编辑
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Every id rides in one query value, and its splitting is up to the helper.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 获取某个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single meeting-minutes record for the filter instead of a list.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Routes requests under api/SC/MtMeetingMinutesDetailFile to helpers of
 * AuthorizeApiController<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> for listing, paging, fetching,
 * updating and deleting records of that type. Each action binds one input, either a JSON body on
 * POST or a string parameter on GET, and returns the matching Wit* helper's result as is. No state
 * is shared between actions, and nothing here depends on calls coming in any particular order.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 会议纪要明细附件接口控制器
    /// </summary>
    [Route("api/SC/MtMeetingMinutesDetailFile")]
    public class MtMeetingMinutesDetailFileController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES_DETAIL_FILE>
    {
        /// <summary>
        /// 查询会议纪要明细附件列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要明细附件列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_DETAIL_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The action route "Entities" is appended to the class route, giving POST
            // api/SC/MtMeetingMinutesDetailFile/Entities, and the body-bound filter goes to
            // WitEntities.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 排序查询会议纪要明细附件列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要明细附件列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_DETAIL_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This action accepts the same KeywordFilter as Entities but calls WitOrderEntities,
            // which determines any ordering of the list.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页查询会议纪要明细附件列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要明细附件分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // A KeywordPageFilter is bound here so the helper can return a PagedActionResult
            // rather than a whole list.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页查询会议纪要明细附件列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要明细附件分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This action pairs paging with the ordered helper, passing the page filter untouched
            // to WitOrderPaged.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除会议纪要明细附件接口
        /// </summary>
        /// <param name="id">会议纪要明细附件ID</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {

            // Because the action is GET, the id is read from the URL, such as Delete?id=7.
            // Omitting it gives WitRealDelete a null string.
            return WitRealDelete(id: id);
        }

        /// <summary>
        /// 更新会议纪要明细附件接口
        /// </summary>
        /// <param name="entity">会议纪要明细附件</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_MINUTES_DETAIL_FILE entity)
        {
            // The attachment record comes entirely from the JSON body and is forwarded to
            // WitUpdate.
            return WitUpdate(entity: entity);
        }

        /// <summary>
        /// 批量更新会议纪要明细附件接口
        /// </summary>
        /// <param name="entity">会议纪要明细附件批量更新模型</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> entity)
        {
            // If the request body is null, entity?.Data evaluates to null, so WitBantchUpdate gets
            // null instead of this line throwing.
            return WitBantchUpdate(entities: entity?.Data);
        }

        /// <summary>
        /// 批量删除会议纪要明细附件接口
        /// </summary>
        /// <param name="ids">会议纪要明细附件ID集合</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids are one raw string from the query, and how they are separated is left to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids: ids);
        }

        /// <summary>
        /// 查询单个会议纪要明细附件接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要明细附件</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> Get([FromBody] KeywordFilter filter)
        {
            // This action takes a list-style KeywordFilter, yet WitEntity answers with a single
            // attachment record.
            return WitEntity(filter: filter);
        }
    }
}

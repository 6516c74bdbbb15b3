/*
 * Maps api/SC/MtMeetingMinutesFile/{action} to the generic data helpers of
 * AuthorizeApiController<T_SC_MT_MEETING_MINUTES_FILE>. POST actions deserialize a filter, page
 * filter, entity or batch model from JSON, and GET actions read ids as strings. Each action calls
 * exactly one Wit* helper with that input and returns its result directly, so this class adds no
 * validation, state or ordering rules of its own.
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
    /// 会议纪要附件接口控制器
    /// </summary>
    [Route("api/SC/MtMeetingMinutesFile")]
    public class MtMeetingMinutesFileController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES_FILE>
    {
        /// <summary>
        /// 查询会议纪要附件列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要附件列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // POST api/SC/MtMeetingMinutesFile/Entities binds the body as a KeywordFilter and
            // returns the list produced by WitEntities.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 排序查询会议纪要附件列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要附件列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This action takes the same input as Entities. Ordering, if any, is applied inside
            // WitOrderEntities, not here.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页查询会议纪要附件列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要附件分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This action switches to KeywordPageFilter and PagedActionResult so the caller
            // receives one page rather than the full list.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页查询会议纪要附件列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要附件分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter goes to the ordered paging helper WitOrderPaged without changes.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除会议纪要附件接口
        /// </summary>
        /// <param name="id">会议纪要附件ID</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {

            // The id is taken from the GET request, for example Delete?id=abc. A missing id is
            // bound as null and still passed to WitRealDelete.
            return WitRealDelete(id: id);
        }

        /// <summary>
        /// 更新会议纪要附件接口
        /// </summary>
        /// <param name="entity">会议纪要附件</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_MINUTES_FILE entity)
        {
            // The posted attachment entity is forwarded to WitUpdate exactly as deserialized.
            return WitUpdate(entity: entity);
        }

        /// <summary>
        /// 批量更新会议纪要附件接口
        /// </summary>
        /// <param name="entity">会议纪要附件批量更新模型</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_MINUTES_FILE> entity)
        {
            // Using entity?.Data passes null to WitBantchUpdate when no batch model was bound,
            // rather than throwing here.
            return WitBantchUpdate(entities: entity?.Data);
        }

        /// <summary>
        /// 批量删除会议纪要附件接口
        /// </summary>
        /// <param name="ids">会议纪要附件ID集合</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed through unparsed, so its expected format is fixed by
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids: ids);
        }

        /// <summary>
        /// 查询单个会议纪要附件接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要附件</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES_FILE> Get([FromBody] KeywordFilter filter)
        {
            // This action uses the Entities filter type, but WitEntity yields one
            // T_SC_MT_MEETING_MINUTES_FILE.
            return WitEntity(filter: filter);
        }
    }
}

/*
 * Serves T_SC_MT_MEETING_MINUTES_DETAIL records at api/SC/MtMeetingMinutesDetail/{action}. Every
 * action forwards its input unchanged to a Wit* helper inherited from
 * AuthorizeApiController<T_SC_MT_MEETING_MINUTES_DETAIL> and returns what that helper returns.
 * Bodies are JSON on POST actions, and the two delete actions take query values on GET. The class
 * holds no fields and adds no checks, so the behaviour of each endpoint is set by the base
 * helpers.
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
    /// 会议纪要明细接口控制器
    /// </summary>
    [Route("api/SC/MtMeetingMinutesDetail")]
    public class MtMeetingMinutesDetailController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES_DETAIL>
    {
        /// <summary>
        /// 查询会议纪要明细列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要明细列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // For example, POST api/SC/MtMeetingMinutesDetail/Entities with a JSON KeywordFilter
            // body arrives here and goes straight to WitEntities.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 排序查询会议纪要明细列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要明细列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The input type is the same as for Entities. Only the helper called,
            // WitOrderEntities, sets this action apart.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页查询会议纪要明细列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要明细分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter carries the query. The result is wrapped as a PagedActionResult
            // rather than a JsonActionResult list.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页查询会议纪要明细列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要明细分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is forwarded to WitOrderPaged with no changes made here.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除会议纪要明细接口
        /// </summary>
        /// <param name="id">会议纪要明细ID</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {

            // This is a GET action, so the id comes from the request parameters as a string, and
            // an absent id reaches WitRealDelete as null.
            return WitRealDelete(id: id);
        }

        /// <summary>
        /// 更新会议纪要明细接口
        /// </summary>
        /// <param name="entity">会议纪要明细</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_MINUTES_DETAIL entity)
        {
            // The detail entity is deserialized from the request body and handed to WitUpdate
            // unchanged.
            return WitUpdate(entity: entity);
        }

        /// <summary>
        /// 批量更新会议纪要明细接口
        /// </summary>
        /// <param name="entity">会议纪要明细批量更新模型</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_MINUTES_DETAIL> entity)
        {
            // Using entity?.Data keeps a null body from throwing in this method, because
            // WitBantchUpdate then gets null.
            return WitBantchUpdate(entities: entity?.Data);
        }

        /// <summary>
        /// 批量删除会议纪要明细接口
        /// </summary>
        /// <param name="ids">会议纪要明细ID集合</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The single ids string is not split or checked here, and WitRealBatchDelete
            // interprets it.
            return WitRealBatchDelete(ids: ids);
        }

        /// <summary>
        /// 查询单个会议纪要明细接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要明细</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // The request shape matches Entities, but the result is one
            // T_SC_MT_MEETING_MINUTES_DETAIL from WitEntity.
            return WitEntity(filter: filter);
        }
    }
}

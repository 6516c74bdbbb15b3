/*
 * Exposes HTTP endpoints for T_SC_MT_MEETING_MINUTES_CONTENT_DEAL records under
 * api/SC/MtMeetingMinutesContentDeal. Each action passes its bound input straight to an inherited
 * Wit* helper of AuthorizeApiController and returns that helper's result. Queries, updates and the
 * single-record lookup read JSON bodies over POST, while Delete and BatchDelete read their ids
 * from GET parameters. The class keeps no state and needs no call order, and it does no validation
 * or error handling of its own.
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
    /// 会议纪要会议议定事项接口控制器
    /// </summary>
    [Route("api/SC/MtMeetingMinutesContentDeal")]
    public class MtMeetingMinutesContentDealController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL>
    {
        /// <summary>
        /// 查询会议纪要会议议定事项列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要会议议定事项列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL>> Entities([FromBody] KeywordFilter filter)
        {
            // The KeywordFilter is bound from the JSON body. POST
            // api/SC/MtMeetingMinutesContentDeal/Entities lands here because the class route and
            // the action route are joined.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 排序查询会议纪要会议议定事项列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要会议议定事项列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This action takes the same KeywordFilter as Entities and differs only in calling
            // WitOrderEntities, so any ordering comes from that helper.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页查询会议纪要会议议定事项列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要会议议定事项分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This action binds a KeywordPageFilter instead of a KeywordFilter and returns a
            // PagedActionResult instead of a plain list.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页查询会议纪要会议议定事项列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要会议议定事项分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged counterpart of OrderEntities, and it hands the page filter to
            // WitOrderPaged unchanged.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除会议纪要会议议定事项接口
        /// </summary>
        /// <param name="id">会议纪要会议议定事项ID</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {

            // The id comes from a GET parameter, for example Delete?id=42, and is bound as a
            // string. If the parameter is missing, WitRealDelete receives null.
            return WitRealDelete(id: id);
        }

        /// <summary>
        /// 更新会议纪要会议议定事项接口
        /// </summary>
        /// <param name="entity">会议纪要会议议定事项</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_MINUTES_CONTENT_DEAL entity)
        {
            // The whole entity is read from the JSON body and passed as is to WitUpdate.
            return WitUpdate(entity: entity);
        }

        /// <summary>
        /// 批量更新会议纪要会议议定事项接口
        /// </summary>
        /// <param name="entity">会议纪要会议议定事项批量更新模型</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL> entity)
        {
            // The null-conditional access means a missing or null body passes null entities to
            // WitBantchUpdate rather than throwing a NullReferenceException here.
            return WitBantchUpdate(entities: entity?.Data);
        }

        /// <summary>
        /// 批量删除会议纪要会议议定事项接口
        /// </summary>
        /// <param name="ids">会议纪要会议议定事项ID集合</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive in one string and are passed on unsplit, so their separator format is
            // whatever WitRealBatchDelete accepts.
            return WitRealBatchDelete(ids: ids);
        }

        /// <summary>
        /// 查询单个会议纪要会议议定事项接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要会议议定事项</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL> Get([FromBody] KeywordFilter filter)
        {
            // This action filters with a KeywordFilter like Entities, but WitEntity returns a
            // single record instead of a list.
            return WitEntity(filter: filter);
        }
    }
}

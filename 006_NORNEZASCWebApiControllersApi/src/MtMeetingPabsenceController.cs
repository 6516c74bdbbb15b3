/*
 * Provides the api/SC/MtMeetingPabsence endpoints for T_SC_MT_MEETING_PABSENCE records by
 * delegating every action to the inherited Wit* helpers of AuthorizeApiController. Filters, page
 * filters, single entities and batch models arrive as JSON on POST, and delete ids arrive as
 * strings on GET. Results go back exactly as the helpers return them. The class has no fields, so
 * each request stands alone and no call order is required.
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
    /// 会议纪要缺席人员接口控制器
    /// </summary>
    [Route("api/SC/MtMeetingPabsence")]
    public class MtMeetingPabsenceController : AuthorizeApiController<T_SC_MT_MEETING_PABSENCE>
    {
        /// <summary>
        /// 查询会议纪要缺席人员列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要缺席人员列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PABSENCE>> Entities([FromBody] KeywordFilter filter)
        {
            // POST api/SC/MtMeetingPabsence/Entities arrives here with a JSON KeywordFilter, which
            // is passed straight to WitEntities.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 排序查询会议纪要缺席人员列表接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要缺席人员列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PABSENCE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The input matches Entities, and only the helper, WitOrderEntities, differs, so any
            // ordering of the result comes from it.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 分页查询会议纪要缺席人员列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要缺席人员分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_PABSENCE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // A KeywordPageFilter replaces the plain filter, and the response type becomes
            // PagedActionResult.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 排序分页查询会议纪要缺席人员列表接口
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>会议纪要缺席人员分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_PABSENCE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This action combines paging with the ordered helper by forwarding the page filter to
            // WitOrderPaged.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除会议纪要缺席人员接口
        /// </summary>
        /// <param name="id">会议纪要缺席人员ID</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {

            // The id is bound from the GET request as a string, for example Delete?id=5, and it is
            // null if omitted.
            return WitRealDelete(id: id);
        }

        /// <summary>
        /// 更新会议纪要缺席人员接口
        /// </summary>
        /// <param name="entity">会议纪要缺席人员</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_PABSENCE entity)
        {
            // The absence record is read whole from the JSON body and handed to WitUpdate.
            return WitUpdate(entity: entity);
        }

        /// <summary>
        /// 批量更新会议纪要缺席人员接口
        /// </summary>
        /// <param name="entity">会议纪要缺席人员批量更新模型</param>
        /// <returns>成功是否</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_PABSENCE> entity)
        {
            // The null-conditional access turns a null batch model into a null argument for
            // WitBantchUpdate instead of an exception in this method.
            return WitBantchUpdate(entities: entity?.Data);
        }

        /// <summary>
        /// 批量删除会议纪要缺席人员接口
        /// </summary>
        /// <param name="ids">会议纪要缺席人员ID集合</param>
        /// <returns>成功是否</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-or-otherwise format of the ids string is not handled here, because
            // WitRealBatchDelete receives it as one value.
            return WitRealBatchDelete(ids: ids);
        }

        /// <summary>
        /// 查询单个会议纪要缺席人员接口
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>会议纪要缺席人员</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_PABSENCE> Get([FromBody] KeywordFilter filter)
        {
            // Like Entities, this action binds a KeywordFilter, but WitEntity returns a single
            // T_SC_MT_MEETING_PABSENCE record.
            return WitEntity(filter: filter);
        }
    }
}

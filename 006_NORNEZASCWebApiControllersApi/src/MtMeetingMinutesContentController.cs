/*
 * Routes requests under api/SC/MtMeetingMinutesContent to inherited AuthorizeApiController helpers
 * for T_SC_MT_MEETING_MINUTES_CONTENT records, returning whatever each helper produces. Listing,
 * sorted listing, paging, sorted paging and fetching one record are POSTs whose keyword filter is
 * read from the JSON body. Deleting one or many records is done by GET with ids in the query
 * string. Nothing is stored on the controller, so no action depends on an earlier call.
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
    /// 会议纪要正文 控制器
    /// </summary>
    [Route("api/SC/MtMeetingMinutesContent")]
    public class MtMeetingMinutesContentController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES_CONTENT>
    {
        /// <summary>
        /// 关键字：实体列表查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_CONTENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Becomes POST api/SC/MtMeetingMinutesContent/Entities, forwarding the filter after a
            // null first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体列表排序查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_MINUTES_CONTENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Has the same input as Entities and delegates ordering to the helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体分页查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_CONTENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page number and size, if present, stay inside pageFilter and are not inspected here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 关键字：实体分页排序查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES_CONTENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Pairs the paged input with the ordered paging helper.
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
            // This GET reads id from the query string, and a missing value is forwarded as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_MINUTES_CONTENT entity)
        {
            // Binds the whole record from the JSON body with no checks in this method.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_MINUTES_CONTENT> entity)
        {
            // When no body binds, entity?.Data evaluates to null, which is what the helper
            // receives, and other members of the batch model are not used.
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
            // The ids come in as one raw string, and parsing happens in the helper.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 获取某个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES_CONTENT> Get([FromBody] KeywordFilter filter)
        {
            // Fetches a single record matching the filter rather than a list.
            return WitEntity(null, filter);
        }
    }
}

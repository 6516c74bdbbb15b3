/*
 * Provides HTTP endpoints under api/SC/MtMeetingFileRecord for T_SC_MT_MEETING_FILE_RECORD
 * records. Every action is a single call to a helper inherited from AuthorizeApiController, and
 * its result is returned as is. Read actions use POST with a KeywordFilter or KeywordPageFilter
 * taken from the JSON body, while Delete and BatchDelete use GET with query-string ids. With no
 * fields in the class, requests share nothing here and can run in any order.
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
    /// 会议文件纪要盖章打印记录 控制器
    /// </summary>
    [Route("api/SC/MtMeetingFileRecord")]
    public class MtMeetingFileRecordController : AuthorizeApiController<T_SC_MT_MEETING_FILE_RECORD>
    {
        /// <summary>
        /// 关键字：实体列表查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_FILE_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // Maps to POST api/SC/MtMeetingFileRecord/Entities, and the first helper argument is
            // always null.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体列表排序查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_FILE_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities, differing only in the helper that is called.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体分页查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_FILE_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input is not clamped or validated before the call.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 关键字：实体分页排序查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_FILE_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sends the same page filter to the ordered variant of the paging helper.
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
            // The id is bound from the query string, for example Delete?id=abc, so omitting it
            // sends null to the helper.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_FILE_RECORD entity)
        {
            // The body is bound to a full record and passed along as received.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_FILE_RECORD> entity)
        {
            // Dereferences Data only when the bound model is non-null, so an empty request does
            // not throw in this method.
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
            // All ids share one query parameter, and this code does not define how they are
            // separated.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 获取某个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_FILE_RECORD> Get([FromBody] KeywordFilter filter)
        {
            // Answers with one record for the filter instead of a list.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Exposes HTTP endpoints under api/SC/MtMeetingFileOfficialseal for
 * T_SC_MT_MEETING_FILE_OFFICIALSEAL records, each forwarding its bound input to one inherited
 * helper of AuthorizeApiController and returning that helper's result unchanged. Queries for a
 * list, a sorted list, a page, a sorted page and a single record are POST actions that read a
 * keyword filter from the JSON body. Single and batch deletes are GET actions fed by query-string
 * values. The controller keeps no state of its own, so the actions are independent.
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
    /// 会议文件加盖公司印章 控制器
    /// </summary>
    [Route("api/SC/MtMeetingFileOfficialseal")]
    public class MtMeetingFileOfficialsealController : AuthorizeApiController<T_SC_MT_MEETING_FILE_OFFICIALSEAL>
    {
        /// <summary>
        /// 关键字：实体列表查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_FILE_OFFICIALSEAL>> Entities([FromBody] KeywordFilter filter)
        {
            // Resolves to POST api/SC/MtMeetingFileOfficialseal/Entities, passing null ahead of
            // the body filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体列表排序查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_FILE_OFFICIALSEAL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Has the same signature as Entities, and ordering is decided entirely inside the
            // inherited helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体分页查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_FILE_OFFICIALSEAL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page settings sit in pageFilter and go through unvalidated in this method.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 关键字：实体分页排序查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_FILE_OFFICIALSEAL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Reuses the paged input shape but calls the ordered paging helper.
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
            // Because this is a GET with a simple string parameter, id comes from the query
            // string, and an absent value reaches the helper as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_FILE_OFFICIALSEAL entity)
        {
            // The entity is deserialized from the JSON body and passed on without checks here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_FILE_OFFICIALSEAL> entity)
        {
            // Only the Data list of the batch model is forwarded, and entity?.Data yields null
            // rather than an exception when no body was bound.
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
            // A single query value carries every id, and its format is interpreted by the helper.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 获取某个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_FILE_OFFICIALSEAL> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_SC_MT_MEETING_FILE_OFFICIALSEAL chosen by the keyword filter, not a
            // collection.
            return WitEntity(null, filter);
        }
    }
}

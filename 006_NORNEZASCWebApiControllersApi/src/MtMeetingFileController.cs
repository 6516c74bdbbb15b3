/*
 * Serves HTTP endpoints under api/SC/MtMeetingFile for T_SC_MT_MEETING_FILE records. Each action
 * only binds its input and returns the result of one helper inherited from AuthorizeApiController,
 * so all behaviour beyond binding lives in that base class. The five read actions are POSTs that
 * take a keyword filter as the JSON body, while Delete and BatchDelete are GETs that read ids from
 * the query string. The controller has no fields, so the actions share no state here and need no
 * call order.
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
    /// 会议文件(会议纪要的附件) 控制器
    /// </summary>
    [Route("api/SC/MtMeetingFile")]
    public class MtMeetingFileController : AuthorizeApiController<T_SC_MT_MEETING_FILE>
    {
        /// <summary>
        /// 关键字：实体列表查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The class and method routes combine into POST api/SC/MtMeetingFile/Entities, and the
            // filter is forwarded unchanged with null as the first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体列表排序查询
        /// </summary>
        /// <param name="filter">关键字参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities, and only the inherited helper differs.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 关键字：实体分页查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page values travel inside pageFilter and are not checked here before the call.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 关键字：实体分页排序查询
        /// </summary>
        /// <param name="pageFilter">关键字分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes the same KeywordPageFilter as Paged and hands it to the ordered helper.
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
            // There is no route segment for id, so it binds from the query string, for example
            // Delete?id=abc, and a missing id is passed on as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_FILE entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_FILE> entity)
        {
            // The null-conditional gives the helper null instead of throwing here when the body is
            // absent, and only Data is forwarded.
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
            // The ids arrive as one string, and any splitting is left to the helper.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 获取某个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter as Entities but returns one entity instead of a list.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Serves HTTP endpoints for T_SC_MT_MEETING_THEMES, and every action is a one-line hand-off to a
 * helper inherited from AuthorizeApiController. The class route joins each action route, so Paged
 * answers POST api/SC/MtMeetingThemes/Paged. Listing, paging, single reads and saves bind JSON
 * bodies, while Delete and BatchDelete are GET requests reading the query string. Because the base
 * is not the tree variant, this controller has no TreeData action.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 时间主题信息表控制器
    /// </summary>
    [Route("api/SC/MtMeetingThemes")]
    public class MtMeetingThemesController : AuthorizeApiController<T_SC_MT_MEETING_THEMES>
    {
        /// <summary>
        /// 获取时间主题信息表列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_THEMES>> Entities([FromBody] KeywordFilter filter)
        {
            // Supplies null as the first argument; the body filter is the only request data
            // forwarded.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取时间主题信息表排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_THEMES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same two arguments as Entities, routed to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取时间主题信息表分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>   
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MEETING_THEMES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Forwards the whole KeywordPageFilter with a null first argument and returns a
            // PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获时间主题信息表排序分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>  
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING_THEMES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same arguments as Paged, sent to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除时间主题信息表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no {id} in the route template, id is read from the query, e.g. GET
            // api/SC/MtMeetingThemes/Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新时间主题信息表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_THEMES entity)
        {
            // The deserialized entity goes to the helper as is; the update-or-insert choice is
            // made there.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新时间主题信息表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_THEMES> entity)
        {
            // A null body yields null through ?. rather than an exception here; otherwise only the
            // Data member is handed on.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除时间主题信息表(只删除最顶层级)
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single query-string value, passed on unparsed.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取时间主题信息表单条记录(记录不存在时，返回一个未保存的实体)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MEETING_THEMES> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same inputs as Entities but returns one T_SC_MT_MEETING_THEMES.
            return WitEntity(null, filter);
        }
    }
}

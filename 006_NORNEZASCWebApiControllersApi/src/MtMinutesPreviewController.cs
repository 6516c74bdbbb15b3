/*
 * Maps HTTP routes for T_SC_MT_MINUTES_PREVIEW onto helpers inherited from AuthorizeApiController,
 * with each action doing nothing but forward its input. The class route joins each action route,
 * so Get answers POST api/SC/MtMinutesPreview/Get. JSON bodies carry filters and entities, while
 * the two delete actions are GETs reading the query string. The base is the non-tree controller,
 * so no tree endpoint is exposed.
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
    /// 时间议程预览表控制器
    /// </summary>
    [Route("api/SC/MtMinutesPreview")]
    public class MtMinutesPreviewController : AuthorizeApiController<T_SC_MT_MINUTES_PREVIEW>
    {
        /// <summary>
        /// 获取时间议程预览表列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MINUTES_PREVIEW>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null first and the body filter second; nothing else from the request reaches
            // the helper.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取时间议程预览表排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_MINUTES_PREVIEW>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, delegated to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取时间议程预览表分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>   
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_MINUTES_PREVIEW> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter body is forwarded untouched and the result type is
            // PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获时间议程预览表排序分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>  
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MINUTES_PREVIEW> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same inputs as Paged, delegated to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除时间议程预览表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query string since the route has no {id} segment, e.g. GET
            // api/SC/MtMinutesPreview/Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新时间议程预览表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MINUTES_PREVIEW entity)
        {
            // Whether this updates or inserts is decided by the inherited helper, not by this
            // action.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新时间议程预览表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MINUTES_PREVIEW> entity)
        {
            // ?. turns a null body into a null argument instead of an exception; otherwise only
            // Data is passed.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除时间议程预览表(只删除最顶层级)
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids query value goes to the helper as a single unparsed string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取时间议程预览表单条记录(记录不存在时，返回一个未保存的实体)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_MINUTES_PREVIEW> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same inputs as Entities but returns a single T_SC_MT_MINUTES_PREVIEW.
            return WitEntity(null, filter);
        }
    }
}

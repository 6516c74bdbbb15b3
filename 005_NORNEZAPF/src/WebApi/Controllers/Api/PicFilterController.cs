/*
 * Provides the api/PF/PicFilter endpoints for T_PF_PIC_FILTER records by forwarding each request
 * to a generic helper inherited from AuthorizeApiController<T_PF_PIC_FILTER>. Query actions accept
 * KeywordFilter or KeywordPageFilter bodies and return a JsonActionResult or a PagedActionResult.
 * Mutations return a JsonActionResult<bool> from the matching helper. No logic or state lives in
 * the class itself, so request handling depends entirely on the base class.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 图像过滤策略表
    /// </summary>
    [Route("api/PF/PicFilter")]
    public class PicFilterController : AuthorizeApiController<T_PF_PIC_FILTER>
    {
        #region 接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PIC_FILTER>> Entities([FromBody] KeywordFilter filter)
        {
            // A null first argument and the posted filter go to WitEntities, and the resulting
            // collection is returned as is.
            return WitEntities<T_PF_PIC_FILTER>(null, filter);
        }

        /// <summary>
        /// 获取排序的实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PIC_FILTER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This takes the same input as Entities but is routed to WitOrderEntities, which is
            // the only source of any ordering.
            return WitOrderEntities<T_PF_PIC_FILTER>(null, filter);
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PIC_FILTER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // WitPaged receives the page request unchanged, and the PagedActionResult it builds is
            // what the client sees.
            return WitPaged<T_PF_PIC_FILTER>(null, pageFilter);
        }

        /// <summary>
        /// 获取分页的排序数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PIC_FILTER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging, where the filter type and return type match Paged and only the
            // helper differs.
            return WitOrderPaged<T_PF_PIC_FILTER>(null, pageFilter);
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
            // The id is read from the query string of a GET request and forwarded unchanged to
            // WitRealDelete.
            return WitRealDelete<T_PF_PIC_FILTER>(id);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PIC_FILTER entity)
        {
            // The complete T_PF_PIC_FILTER from the body becomes the argument to WitUpdate, and
            // there is no per-field handling in this action.
            return WitUpdate<T_PF_PIC_FILTER>(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_PIC_FILTER> entity)
        {
            // Through entity?.Data, a null BatchUpdateModel becomes a null argument to
            // WitBantchUpdate instead of throwing here.
            return WitBantchUpdate<T_PF_PIC_FILTER>(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed whole. Turning it into individual keys is
            // WitRealBatchDelete's job.
            return WitRealBatchDelete<T_PF_PIC_FILTER>(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter">参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PIC_FILTER> Get([FromBody] KeywordFilter filter)
        {
            // This returns one entity selected by a KeywordFilter, and like the list reads it
            // supplies null as the first helper argument.
            return WitEntity<T_PF_PIC_FILTER>(null, filter);
        }

        #endregion
    }
}

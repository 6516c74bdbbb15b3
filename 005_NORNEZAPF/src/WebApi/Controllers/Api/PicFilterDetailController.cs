/*
 * Routes api/PF/PicFilterDetail requests for T_PF_PIC_FILTER_DETAIL rows to generic helpers
 * inherited from AuthorizeApiController<T_PF_PIC_FILTER_DETAIL>, one helper call per action. Reads
 * and writes are POSTs with JSON bodies, while deletes are GETs that carry their keys in the query
 * string. Each action returns the helper's wrapped result directly. The class has no fields, so
 * nothing is shared between requests, and behaviour changes belong in the base helpers.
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
    /// 图像过滤策略明细表
    /// </summary>
    [Route("api/PF/PicFilterDetail")]
    public class PicFilterDetailController : AuthorizeApiController<T_PF_PIC_FILTER_DETAIL>
    {
        #region 接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PIC_FILTER_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // WitEntities gets null as its first argument and the bound KeywordFilter as its
            // second, which is the pattern all reads here follow.
            return WitEntities<T_PF_PIC_FILTER_DETAIL>(null, filter);
        }

        /// <summary>
        /// 获取排序的实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PIC_FILTER_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The request body matches Entities. Only WitOrderEntities, chosen here, can produce
            // an ordered list.
            return WitOrderEntities<T_PF_PIC_FILTER_DETAIL>(null, filter);
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PIC_FILTER_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter carries the paging input, and this action adds nothing beyond
            // selecting WitPaged.
            return WitPaged<T_PF_PIC_FILTER_DETAIL>(null, pageFilter);
        }

        /// <summary>
        /// 获取分页的排序数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PIC_FILTER_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This pairs with Paged in the same way OrderEntities pairs with Entities, so only the
            // ordering helper changes.
            return WitOrderPaged<T_PF_PIC_FILTER_DETAIL>(null, pageFilter);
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
            // HttpGet means the key arrives as a query parameter, for example Delete?id=abc.
            // WitRealDelete decides the outcome reported by the bool.
            return WitRealDelete<T_PF_PIC_FILTER_DETAIL>(id);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PIC_FILTER_DETAIL entity)
        {
            // This action performs no field checks of its own, so whatever the client posts for
            // T_PF_PIC_FILTER_DETAIL is what WitUpdate receives.
            return WitUpdate<T_PF_PIC_FILTER_DETAIL>(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_PIC_FILTER_DETAIL> entity)
        {
            // The wrapper itself is discarded and only Data is sent on. A null wrapper gives null
            // here rather than an exception.
            return WitBantchUpdate<T_PF_PIC_FILTER_DETAIL>(entity?.Data);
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
            // A single string holds every key to remove, and WitRealBatchDelete interprets it.
            return WitRealBatchDelete<T_PF_PIC_FILTER_DETAIL>(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter">参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PIC_FILTER_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // The single-entity read is keyed by a KeywordFilter body instead of an id, and it
            // reuses the null first argument seen in the list actions.
            return WitEntity<T_PF_PIC_FILTER_DETAIL>(null, filter);
        }

        #endregion
    }
}

/*
 * Serves HTTP endpoints for T_BI_MOULD_RUN_SUMMARY records, and every action only forwards its
 * input to a Wit* method inherited from AuthorizeApiController<T_BI_MOULD_RUN_SUMMARY>.
 * Filter-based reads and updates are POST actions bound from the JSON body, while single and batch
 * deletes are GET actions with string ids. Having no fields, the class holds no shared state and
 * puts no order on calls; list building, paging and storage are done in the base methods.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes are added under this prefix, e.g. api/BI/MouldRunSummary/OrderPaged.
    /// </summary>
    [Route("api/BI/MouldRunSummary")]
    public class MouldRunSummaryController : AuthorizeApiController<T_BI_MOULD_RUN_SUMMARY>
    {
        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_MOULD_RUN_SUMMARY>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is always null here and the filter is not altered before
            // WitEntities uses it.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_MOULD_RUN_SUMMARY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities, where any ordering is
            // applied.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_BI_MOULD_RUN_SUMMARY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is handed over as received, together with null; WitPaged produces
            // the paged result.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_BI_MOULD_RUN_SUMMARY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除指定编号的数据
        /// </summary>
        /// <param name="id">要删除的数据编号</param>
        /// <returns>返回执行结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because id lacks [FromBody], it is bound from the query string or route, e.g. GET
            // api/BI/MouldRunSummary/Delete?id=5.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 执行实体更新，实体的键值不允许为空
        /// </summary>
        /// <param name="entity">要执行更新的实体数据</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_MOULD_RUN_SUMMARY entity)
        {
            // The entity comes whole from the JSON body; this method forwards it without checking
            // its key.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_MOULD_RUN_SUMMARY> entity)
        {
            // Using ?. means an absent body gives WitBantchUpdate a null list instead of throwing
            // here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">Id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids travel in one string value; WitRealBatchDelete handles turning it into
            // separate ids.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一个实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_BI_MOULD_RUN_SUMMARY?> Get([FromBody] KeywordFilter filter)
        {
            // The nullable entity type allows a null payload, which callers should treat as no
            // record found.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Serves HTTP endpoints for T_BI_HRISK_TOP records by handing every request straight to a Wit*
 * method inherited from AuthorizeApiController<T_BI_HRISK_TOP>. The query and update actions read
 * a JSON body through POST, while the two delete actions take plain string ids through GET. The
 * controller has no fields, so its calls share no state here and need no order; any filtering,
 * paging or storage work happens in the base methods.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// This prefix joins each action's own route, so Entities answers at api/BI/HriskTop/Entities.
    /// </summary>
    [Route("api/BI/HriskTop")]
    public class HriskTopController : AuthorizeApiController<T_BI_HRISK_TOP>
    {
        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_HRISK_TOP>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter is passed on unchanged with null as the first argument; no condition is
            // built here.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_HRISK_TOP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same call shape as Entities; any ordering comes only from WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_BI_HRISK_TOP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging is left wholly to WitPaged, which gets null and the page filter as received.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_BI_HRISK_TOP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // Without [FromBody], id is bound from the query string or route, e.g. GET
            // api/BI/HriskTop/Delete?id=42.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 执行实体更新，实体的键值不允许为空
        /// </summary>
        /// <param name="entity">要执行更新的实体数据</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_HRISK_TOP entity)
        {
            // The entity is taken whole from the JSON body and is not checked here before being
            // handed on.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_HRISK_TOP> entity)
        {
            // The ?. operator passes null instead of throwing when the request body is missing.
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
            // ids arrives as one string; any splitting into single ids happens in
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一个实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_BI_HRISK_TOP?> Get([FromBody] KeywordFilter filter)
        {
            // The nullable result type lets the returned entity be null, so callers must allow for
            // no match.
            return WitEntity(null, filter);
        }
    }
}

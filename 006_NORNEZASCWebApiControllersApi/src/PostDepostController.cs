/*
 * Handles T_SC_POST_DEPOST records under api/SC/PostDepost through nine thin actions. Each action
 * binds its input, calls the matching helper inherited from
 * AuthorizeApiController<T_SC_POST_DEPOST>, and returns the helper's result directly, so behaviour
 * changes belong in the base class rather than here. Listing, paging, saving and single-record
 * reads use POST with JSON bodies. Single and batch deletes use GET with query-string strings.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// For example, combining this prefix with the action route gives POST
    /// api/SC/PostDepost/OrderEntities.
    /// </summary>
    [Route("api/SC/PostDepost")]
    public class PostDepostController : AuthorizeApiController<T_SC_POST_DEPOST>
    {
        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_POST_DEPOST>> Entities([FromBody] KeywordFilter filter)
        {
            // Forwards null plus the body filter; an empty or missing body is passed on as
            // whatever model binding produced.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_POST_DEPOST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_POST_DEPOST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_POST_DEPOST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // OrderPaged calls WitOrderPaged instead of WitPaged; apart from that it matches
            // Paged.
            return this.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 彻底删除实体对象
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 保存实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_POST_DEPOST entity)
        {
            // The entity bound from the JSON body goes to WitUpdate unchanged, and whether it is
            // inserted or overwritten is decided there.
            return this.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// 其他字段默认值
        /// ID -new 其他字段赋默认值
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_POST_DEPOST> entity)
        {
            // Only entity.Data reaches WitBantchUpdate; when the wrapper is null, ?. yields null
            // instead of throwing.
            return this.WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids value is a single query-string value, as in BatchDelete?ids=..., and any
            // splitting of it happens in WitRealBatchDelete.
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 
        /// 岗位部门
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_POST_DEPOST> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single T_SC_POST_DEPOST from WitEntity, filtered by the same KeywordFilter
            // shape used for lists.
            return this.WitEntity(null, filter);
        }


    }
}

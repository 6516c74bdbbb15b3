/*
 * Publishes T_SC_POST records over HTTP, with each of the nine actions delegating to an inherited
 * helper of AuthorizeApiController<T_SC_POST>. The controller only binds request data and returns
 * what the helper returns; it performs no checks and keeps no fields. Reads and saves take JSON
 * bodies on POST, whereas Delete and BatchDelete read a key string from the query on GET, so
 * callers must use the matching HTTP verb for each route.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action route is appended to this prefix; for example, Paged becomes POST
    /// api/SC/Post/Paged.
    /// </summary>
    [Route("api/SC/Post")]
    public class PostController : AuthorizeApiController<T_SC_POST>
    {
        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_POST>> Entities([FromBody] KeywordFilter filter)
        {
            // The null first argument and the unmodified filter are passed straight to
            // WitEntities, and its result is returned as is.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_POST>> OrderEntities([FromBody] KeywordFilter filter)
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
        public PagedActionResult<T_SC_POST> Paged([FromBody] KeywordPageFilter pageFilter)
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
        public PagedActionResult<T_SC_POST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the same as Paged except that WitOrderPaged is called, so any ordering comes
            // from that helper.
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
            // Because id has no binding attribute and the route has no placeholder, it is read
            // from the query, as in Delete?id=....
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 保存实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_POST entity)
        {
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
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_POST> entity)
        {
            // The ?. operator forwards null when the body or wrapper is missing, so no exception
            // is raised in this method.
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
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 
        /// 岗位表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_POST> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_SC_POST chosen by WitEntity from the keyword filter, with the same
            // null first argument as the list actions.
            return this.WitEntity(null, filter);
        }


    }
}

/*
 * Routes HTTP requests for T_FM_USER_POST records to helpers inherited from
 * AuthorizeApiController, and each action returns the helper's result unchanged. POST actions read
 * a keyword filter, a paging filter, an entity or a BatchUpdateModel from the JSON body, and GET
 * actions take a single id or an ids string for deletion. There are no fields here, so the actions
 * carry no shared state between calls.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// Every action path begins with this prefix, for example api/FM/UserPost/Paged.
    /// </summary>
    [Route("api/FM/UserPost")]
    public class UserPostController : AuthorizeApiController<T_FM_USER_POST>
    {
        /// <summary>
        /// 根据条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_POST>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed first, followed by the filter exactly as bound.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按排序条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_POST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same parameters as Entities, directed to the ordered-list helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_POST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Passes the bound paging filter through to the paging helper.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按排序条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_POST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging that returns the same PagedActionResult type as Paged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this is a GET with a simple parameter, id binds from the route or query
            // string, for example Delete?id=p3.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_POST entity)
        {
            // The whole bound T_FM_USER_POST is passed on; no fields are validated here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 更新实体集合
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_USER_POST> entity)
        {
            // When the body gives no wrapper object, the null-conditional passes null on instead
            // of throwing NullReferenceException.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is handed on as a single unparsed string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 按条件获取单笔数据
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_USER_POST> Get([FromBody] KeywordFilter filter)
        {
            // Fetches one T_FM_USER_POST that matches the filter, with null as the first argument.
            return WitEntity(null, filter);
        }
    }
}

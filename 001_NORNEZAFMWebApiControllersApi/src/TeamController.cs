/*
 * Serves T_FM_TEAM data over HTTP through thin actions that forward bound input to helpers
 * inherited from AuthorizeApiController and return their results directly. The reads accept JSON
 * filters in POST bodies, updates accept one entity or a BatchUpdateModel wrapper, and deletes are
 * GET calls taking keys as plain strings. With no fields declared here, no call order is required
 * between actions.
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
    /// Action routes nest under this prefix, for example api/FM/Team/OrderPaged for the ordered
    /// paging action.
    /// </summary>
    [Route("api/FM/Team")]
    public class TeamController : AuthorizeApiController<T_FM_TEAM>
    {
        /// <summary>
        /// 根据条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_TEAM>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null; the filter reaches the helper exactly as bound.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按排序条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_TEAM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical inputs to Entities, sent to the ordered-list helper instead.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_TEAM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is forwarded untouched to the paging helper.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按排序条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_TEAM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging; its result type matches Paged.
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
            // On a GET with a simple string parameter, id binds from the route or query string,
            // such as Delete?id=42.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_TEAM entity)
        {
            // Forwards the bound T_FM_TEAM as is; no checks happen at this level.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 更新实体集合
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_TEAM> entity)
        {
            // With a missing wrapper, entity?.Data yields null rather than throwing, and that null
            // goes to the helper.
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
            // The ids string is not parsed here; it is passed on whole.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 按条件获取单笔数据
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_TEAM> Get([FromBody] KeywordFilter filter)
        {
            // Fetches one T_FM_TEAM that matches the filter, with null as the leading argument.
            return WitEntity(null, filter);
        }
    }
}

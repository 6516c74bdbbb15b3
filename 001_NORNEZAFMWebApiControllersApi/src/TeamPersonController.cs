/*
 * Provides query, update and delete endpoints for T_FM_TEAM_PERSON rows. Every action is a single
 * call into a helper inherited from AuthorizeApiController, and that helper's return value becomes
 * the HTTP response. Filters and entities come from JSON bodies on POST routes, while the delete
 * routes are GETs keyed by string parameters. No fields are declared, so requests do not depend on
 * each other's order.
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
    /// Combined with each action Route, this yields paths such as api/FM/TeamPerson/Get.
    /// </summary>
    [Route("api/FM/TeamPerson")]
    public class TeamPersonController : AuthorizeApiController<T_FM_TEAM_PERSON>
    {
        /// <summary>
        /// 根据条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_TEAM_PERSON>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null first, then the unmodified body filter, to the list helper.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按排序条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_TEAM_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities but calls the ordered variant of the list helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_TEAM_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Hands the bound paging filter to the paging helper without adjusting it.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按排序条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_TEAM_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging, returned in the same PagedActionResult shape as Paged.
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
            // The string id binds from the route or query string of the GET, for example
            // Delete?id=7.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_TEAM_PERSON entity)
        {
            // The deserialized T_FM_TEAM_PERSON goes straight to the update helper without field
            // checks.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 更新实体集合
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_TEAM_PERSON> entity)
        {
            // If no wrapper was bound, the null-conditional passes null instead of dereferencing
            // it and throwing.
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
            // Forwards the raw ids text; no splitting or trimming is done in this action.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 按条件获取单笔数据
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_TEAM_PERSON> Get([FromBody] KeywordFilter filter)
        {
            // Yields a single T_FM_TEAM_PERSON selected by the filter, with null as the first
            // argument.
            return WitEntity(null, filter);
        }
    }
}

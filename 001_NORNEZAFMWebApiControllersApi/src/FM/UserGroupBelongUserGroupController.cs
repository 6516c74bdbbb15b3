/*
 * Exposes HTTP endpoints for the records that link a user group to another user group, typed as
 * T_FM_USER_GROUP_BELONG_U_G. Each action only forwards its argument to a Wit-prefixed helper
 * inherited from AuthorizeApiController, which does the querying, paging, saving, deleting and
 * result wrapping. Query and update actions read a JSON body, and the two delete actions are HTTP
 * GET calls that read their identifiers from the query string.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.ComponentModel;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// Action URLs are built from api/FM/UserGroupBelongUserGroup and the segment in each action's
    /// Route attribute, for example api/FM/UserGroupBelongUserGroup/Get.
    /// </summary>
    [Description("用户组隶属用户组关系表")]
    [Route("api/FM/UserGroupBelongUserGroup")]
    public class UserGroupBelongUserGroupController : AuthorizeApiController<T_FM_USER_GROUP_BELONG_U_G>
    {
        /// <summary>
        /// 根据条件查询记录（列表）
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_GROUP_BELONG_U_G>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 根据条件查询记录（列表）
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_GROUP_BELONG_U_G>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same filter type as Entities; the only difference is the helper it calls,
            // WitOrderEntities.
            return WitOrderEntities(filter: filter);
        }
        /// <summary>
        /// 根据条件查询记录（分页列表）
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_USER_GROUP_BELONG_U_G> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 根据条件查询记录（分页列表）
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_GROUP_BELONG_U_G> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same KeywordPageFilter input as Paged, sent to WitOrderPaged instead of WitPaged.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">要删除的记录的编号</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Goes through WitDelete, not the WitRealDelete that UserGroupController uses for its
            // own Delete.
            return WitDelete(id);
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="entity">要更新的实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_GROUP_BELONG_U_G entity)
        {
            // The posted entity is passed as is; nothing here sets or checks its fields before
            // WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="ids">逗号分割的一组记录的编号</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is handed to WitBatchDelete unchanged and is not split here.
            return WitBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件查询记录（实体）
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_USER_GROUP_BELONG_U_G> Get([FromBody] KeywordFilter filter)
        {
            // Single-entity counterpart of Entities, built from the same kind of filter.
            return WitEntity(filter: filter);
        }
    }
}

/*
 * Exposes HTTP endpoints under api/FM/RoleGroupBelongRole for reading, updating and deleting
 * T_FM_ROLE_GROUP_BELONG_ROLE records. No action has logic of its own: each hands its request data
 * straight to a Wit-prefixed helper inherited from AuthorizeApiController. Filtering, paging,
 * ordering and persistence are therefore all decided in that base class.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// Not Logging
    /// </summary>
    [Route("api/FM/RoleGroupBelongRole")]
    public class RoleGroupBelongRoleController : AuthorizeApiController<T_FM_ROLE_GROUP_BELONG_ROLE>
    {
        /// <summary>
        /// 获取角色组关联角色数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE_GROUP_BELONG_ROLE>> Entities([FromBody] KeywordFilter filter)
        {
            // The list and single-entity queries pass null as the first helper argument, so the
            // request body filter is the only input this controller supplies.
            return WitEntities(null, filter);
        }


        /// <summary>
        /// 获取角色组关联角色排序数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE_GROUP_BELONG_ROLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The Order variants differ from their plain counterparts only in which base helper
            // they call.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取角色组关联角色分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ROLE_GROUP_BELONG_ROLE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged endpoints take a KeywordPageFilter and return a PagedActionResult instead of a
            // JSON list.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取角色组关联角色分页排序数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ROLE_GROUP_BELONG_ROLE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据ID删除角色组关联角色数据
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete is a GET that reads the id from the query string and passes it to WitDelete
            // unparsed.
            return WitDelete(id);
        }

        /// <summary>
        /// 编辑角色组关联角色数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ROLE_GROUP_BELONG_ROLE entity)
        {
            // Update binds the whole entity from the JSON body, and this controller does no checks
            // of its own before WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除角色组关联角色数据
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // BatchDelete passes the ids query value to WitBatchDelete as one unsplit string, so
            // any separating of ids is left to that helper.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 获取角色组关联角色数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ROLE_GROUP_BELONG_ROLE> Get([FromBody] KeywordFilter filter)
        {
            // Get takes the same kind of filter as Entities but returns a single entity through
            // WitEntity.
            return WitEntity(null, filter);
        }

    }
}

/*
 * Publishes the standard list, paged, get, update and delete endpoints for
 * T_FM_USER_GROUP_BELONG_ROLE records under api/FM/UserGroupBelongRole. Each action is a single
 * call into a Wit-prefixed helper inherited from AuthorizeApiController, so querying, paging,
 * saving and result wrapping all live in that base class. The actions hold no state of their own
 * and need no call order. List, paged, get and update read a JSON body, while Delete and
 * BatchDelete take their ids from a GET query string. The class carries a Route attribute and no
 * RootOrg attribute.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 控制器
    /// </summary>
    [Route("api/FM/UserGroupBelongRole")]
    public class UserGroupBelongRoleController : AuthorizeApiController<T_FM_USER_GROUP_BELONG_ROLE>
    {

        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_GROUP_BELONG_ROLE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the helper's first argument and forwards the posted KeywordFilter
            // untouched.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_GROUP_BELONG_ROLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Ordered variant of Entities with the same arguments.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页列表查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_USER_GROUP_BELONG_ROLE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter and returns a PagedActionResult instead of a
            // JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页列表查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_GROUP_BELONG_ROLE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered variant of Paged; the page filter is handed on unchanged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除一个实体，传入关键词Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string and reaches the helper as a raw string.
            return WitDelete(id);
        }

        /// <summary>
        /// 更新某一个实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_GROUP_BELONG_ROLE entity)
        {
            // The entity is bound from the JSON body and passed on as is.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 强制删除一个或多个实体，传入关键词Id（可多选，通过','号分割每个ID）
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one comma-separated string, such as "a,b", passed on without being split
            // here.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 单实体获取，传入关键词Id
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_USER_GROUP_BELONG_ROLE> Get([FromBody] KeywordFilter filter)
        {
            // Single-entity lookup through WitEntity with null as the first argument.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Exposes HTTP endpoints under api/FM/UserCCTable for T_FM_USER_C_C_TABLE records. Each action
 * forwards its bound input unchanged to a Wit* method inherited from AuthorizeApiController and
 * returns that result, so the controller holds no state of its own. Filters and entities arrive as
 * JSON request bodies on POST, while deletes take ids from the query string on GET.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;


namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/UserCCTable")]
    [RootOrg]
    public class UserCCTableController : AuthorizeApiController<T_FM_USER_C_C_TABLE>
    {
        /// <summary>
        /// li表实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_TABLE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the first argument, so only the client's filter is added here; any
            // further narrowing is up to WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 附属信息表实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_TABLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same null-plus-filter call shape as Entities, but goes through the ordered
            // variant of the inherited method.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// li表分页实体
        /// </summary>
        /// <param name="pageFilter">分页过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_C_C_TABLE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page settings travel inside the KeywordPageFilter body, so a request with no
            // body gives WitPaged a null pageFilter.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 附属信息表分页实体
        /// </summary>
        /// <param name="pageFilter">分页过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_C_C_TABLE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// li表实体删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no binding attribute, id is read from the query string; if it is absent,
            // WitDelete receives null.
            return WitDelete(id);
        }

        /// <summary>
        /// li表实体保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_C_C_TABLE entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 附属信息表实体批量物理删除
        /// </summary>
        /// <param name="ids">实体主键组合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive as one query-string value, and splitting it is left to
            // WitBatchDelete.
            return WitBatchDelete(ids);
        }
        /// <summary>
        /// li表实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_USER_C_C_TABLE> Get([FromBody] KeywordFilter filter)
        {
            // Casting null to this expression type gives the argument a compile-time type, so the
            // call binds to the WitEntity overload whose first parameter is that type.
            return WitEntity(null as System.Linq.Expressions.Expression<Func<T_FM_USER_C_C_TABLE, bool>>, filter);
        }
    }
}

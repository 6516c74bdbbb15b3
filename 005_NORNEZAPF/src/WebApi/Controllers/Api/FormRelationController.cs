/*
 * Exposes HTTP endpoints under api/PF/FormRelation for T_PF_FORM_RELATION records, and each action
 * is a single call into a generic helper inherited from
 * AuthorizeApiController<T_PF_FORM_RELATION>. Reads and updates take their input from the JSON
 * body, while the two delete actions use GET and read plain strings from the query string. The
 * class keeps no state of its own, so filtering, ordering, paging and persistence all happen in
 * the base helpers, and callers need no particular call order.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 表单关联接口
    /// </summary>
    [Route("api/PF/FormRelation")]
    public class FormRelationController : AuthorizeApiController<T_PF_FORM_RELATION>
    {
        #region 接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_RELATION>> Entities([FromBody] KeywordFilter filter)
        {
            // The leading null is passed unchanged to WitEntities, and filter is forwarded exactly
            // as model binding produced it.
            return WitEntities<T_PF_FORM_RELATION>(null, filter);
        }

        /// <summary>
        /// 获取排序的实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_RELATION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This is identical to Entities except for the helper it calls, so any ordering comes
            // from WitOrderEntities and not from this action.
            return WitOrderEntities<T_PF_FORM_RELATION>(null, filter);
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FORM_RELATION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The result is a PagedActionResult rather than a JsonActionResult. The paging values
            // ride inside KeywordPageFilter and reach WitPaged untouched.
            return WitPaged<T_PF_FORM_RELATION>(null, pageFilter);
        }

        /// <summary>
        /// 获取分页的排序数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FORM_RELATION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered counterpart of Paged, with the same filter and result types and
            // only the base helper changed.
            return WitOrderPaged<T_PF_FORM_RELATION>(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // A GET action has no body, so id is bound from the query string, for example
            // Delete?id=abc. It is handed to WitRealDelete as is, and the bool carries that
            // helper's outcome.
            return WitRealDelete<T_PF_FORM_RELATION>(id);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FORM_RELATION entity)
        {
            // The whole posted entity goes to WitUpdate. This action sets and checks no fields
            // itself, so which columns get written depends entirely on the helper.
            return WitUpdate<T_PF_FORM_RELATION>(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_FORM_RELATION> entity)
        {
            // The null-conditional operator turns a null BatchUpdateModel into a null argument
            // here instead of throwing. Only the wrapper's Data member is used.
            return WitBantchUpdate<T_PF_FORM_RELATION>(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string value rather than an array, so any splitting into
            // separate keys happens inside WitRealBatchDelete.
            return WitRealBatchDelete<T_PF_FORM_RELATION>(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter">参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FORM_RELATION> Get([FromBody] KeywordFilter filter)
        {
            // This returns a single record chosen by a KeywordFilter body rather than by an id,
            // and it passes the same leading null as the collection reads.
            return WitEntity<T_PF_FORM_RELATION>(null, filter);
        }

        #endregion
    }
}

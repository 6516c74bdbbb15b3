/*
 * Serves T_CM_DRILL_RECORD_USER_ESTIMATE over HTTP. Each action hands its request data to the
 * matching Wit* method inherited from AuthorizeApiController and returns that result unchanged.
 * Queries read a filter from a POST body, saves read an entity or batch model, and deletes read
 * ids from the GET query string. The class declares no fields, so there is no required order of
 * calls.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Every action route is appended to this prefix, so Entities answers POST
    /// api/CM/DrillRecordUserEstimate/Entities.
    /// </summary>
    [Route("api/CM/DrillRecordUserEstimate")]
    public class DrillRecordUserEstimateController : AuthorizeApiController<T_CM_DRILL_RECORD_USER_ESTIMATE>
    {
        #region 关系1：关系左表（本文件全部操作以本表为主体）

        /// <summary>
        /// 获取筛选实体列表，keyword 为空则返回该条件下所有数据
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public new JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_USER_ESTIMATE>> Entities([FromBody] KeywordFilter filter)
        {
            // The new modifier hides the inherited member of the same name. The first argument is
            // null, and the body filter is passed through as received.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取筛选排序实体列表，keyword 为空则返回该条件下所有数据顺序为：IsValid DESC, AddTime desc
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_USER_ESTIMATE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities; no ordering is applied in
            // this class itself.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public new PagedActionResult<T_CM_DRILL_RECORD_USER_ESTIMATE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page values arrive inside KeywordPageFilter together with the keyword, and this
            // method adds nothing to them.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public new PagedActionResult<T_CM_DRILL_RECORD_USER_ESTIMATE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Pairs with Paged the way OrderEntities pairs with Entities: only the base call
            // differs.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">keyid</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public new JsonActionResult<bool> Delete(string id)
        {
            // GET binds id from the query string, so Delete?id=abc passes "abc"; the bool result
            // is whatever WitRealDelete returns.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 新增或修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_CM_DRILL_RECORD_USER_ESTIMATE entity)
        {
            // One route covers both insert and update, and the choice between them is left to
            // WitUpdate.
            return base.WitUpdate(entity);

        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_RECORD_USER_ESTIMATE> entity)
        {
            // The null-conditional stops a null BatchUpdateModel from throwing here; null is
            // forwarded instead of its Data.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据ID批量删除
        /// </summary>
        /// <param name="ids">id数组</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public new JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole ids string goes to WitRealBatchDelete; this method neither splits nor
            // checks it.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 通过filter获取对象
        /// </summary>
        /// <param name="filter">筛选条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public new JsonActionResult<T_CM_DRILL_RECORD_USER_ESTIMATE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity rather than a list, with the same null-then-filter arguments as
            // the list actions.
            return base.WitEntity(null, filter);
        }

        #endregion
    }
}

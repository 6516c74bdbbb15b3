/*
 * Provides query, paging, delete and update endpoints under api/CM/DrillRecordFile for
 * T_CM_DRILL_RECORD_FILE, and every action forwards directly to a Wit helper of
 * AuthorizeApiController<T>. Read actions take a keyword filter from the JSON body together with a
 * null predicate, which leaves result selection to that filter. Delete actions use HTTP GET with
 * keys read from the request. Update actions accept the entity, or a batch model whose Data member
 * is passed on. The class adds no fields and no logic between binding and the helper call.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;


namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 演练记录-演练方案附件 
    /// </summary>
    [Route("api/CM/DrillRecordFile")]
    public class DrillRecordFileController : AuthorizeApiController<T_CM_DRILL_RECORD_FILE>
    {
        #region 数据查询
        /// <summary>
        /// 根据模型查询实体集合
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The explicit cast types the null argument so the call binds to the helper overload
            // that takes an expression predicate.
            return this.WitEntities((Expression<Func<T_CM_DRILL_RECORD_FILE, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型查询排序实体集合
        /// </summary> 
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical to Entities except that the ordered helper is called, so sorting is
            // handled by the base class.
            return this.WitOrderEntities((Expression<Func<T_CM_DRILL_RECORD_FILE, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型分页数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_DRILL_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging reads KeywordPageFilter from the body and answers with a PagedActionResult.
            return this.WitPaged((Expression<Func<T_CM_DRILL_RECORD_FILE, bool>>)null, pageFilter);
        }

        /// <summary>
        /// 根据模型分页排序数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered form of Paged, with the same null predicate and page filter.
            return this.WitOrderPaged((Expression<Func<T_CM_DRILL_RECORD_FILE, bool>>)null, pageFilter);

        }

        #endregion
        #region 数据删除
        /// <summary>
        /// 真实删除实体记录
        /// </summary>
        /// <param name="id"></param>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route is GET api/CM/DrillRecordFile/Delete, and id is bound by name, for example
            // from ?id= in the query string. Without it, null is forwarded.
            return this.WitRealDelete(id); 
        }
        #endregion
        #region 数据更新
        /// <summary>
        /// 更新实体记录
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_RECORD_FILE entity)
        {
            // The entity is bound from the JSON body; an empty body yields null, which is handed
            // to WitUpdate as is.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_RECORD_FILE> entity)
        {
            // Only the Data member of the batch model is forwarded; the ?. guard turns a missing
            // body into a null argument instead of an exception.
            return WitBantchUpdate(entity?.Data);  
        }
        #endregion
        #region 根据Ids
        /// <summary>
        /// 根据多个删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Receives every key in one string; splitting and deleting are done by
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取单条信息
        /// <summary>
        /// 获取单条信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_DRILL_RECORD_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Fetches one entity rather than a list, using the same body filter and null predicate
            // as Entities.
            return WitEntity((Expression<Func<T_CM_DRILL_RECORD_FILE, bool>>)null, filter);
        }
        #endregion
    }
}

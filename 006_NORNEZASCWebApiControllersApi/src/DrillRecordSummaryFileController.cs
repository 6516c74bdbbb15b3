/*
 * Routes requests under api/CM/DrillRecordSummaryFile to generic helpers of
 * AuthorizeApiController<T> for the T_CM_DRILL_RECORD_SUMMARY_FILE entity, and no action contains
 * logic beyond that single call. Every read action posts a KeywordFilter or KeywordPageFilter and
 * passes a null predicate cast to the entity's expression type, so selection rests on the filter.
 * Deletes are GET actions whose key or keys are bound from the request. Updates accept a single
 * entity or a batch model from the JSON body. The class holds no fields, and its actions depend on
 * nothing set by earlier calls here.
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
    /// 演练记录-总结材料 
    /// </summary>
    [Route("api/CM/DrillRecordSummaryFile")]
    public class DrillRecordSummaryFileController : AuthorizeApiController<T_CM_DRILL_RECORD_SUMMARY_FILE>
    {
        #region 数据查询
        /// <summary>
        /// 根据模型查询实体集合
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_SUMMARY_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The cast gives null the type Expression<Func<T_CM_DRILL_RECORD_SUMMARY_FILE, bool>>,
            // letting the compiler choose the predicate overload; no condition is added here.
            return this.WitEntities((Expression<Func<T_CM_DRILL_RECORD_SUMMARY_FILE, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型查询排序实体集合
        /// </summary> 
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_SUMMARY_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same arguments as Entities, sent to the ordered helper, so ordering is
            // applied in the base class.
            return this.WitOrderEntities((Expression<Func<T_CM_DRILL_RECORD_SUMMARY_FILE, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型分页数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_DRILL_RECORD_SUMMARY_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The body supplies a KeywordPageFilter, and the response is a PagedActionResult
            // rather than a collection wrapper.
            return this.WitPaged((Expression<Func<T_CM_DRILL_RECORD_SUMMARY_FILE, bool>>)null, pageFilter);
        }

        /// <summary>
        /// 根据模型分页排序数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_RECORD_SUMMARY_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sorted paging, built exactly like Paged apart from the helper it calls.
            return this.WitOrderPaged((Expression<Func<T_CM_DRILL_RECORD_SUMMARY_FILE, bool>>)null, pageFilter);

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
            // The route is GET api/CM/DrillRecordSummaryFile/Delete, with id bound by name from
            // the request, such as ?id= in the query string. If it is absent, null is forwarded to
            // WitRealDelete.
            return this.WitRealDelete(id); 
        }
        #endregion
        #region 数据更新
        /// <summary>
        /// 更新实体记录
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_RECORD_SUMMARY_FILE entity)
        {
            // Binds the full entity from the request body; an empty body gives a null entity,
            // which is passed along unchanged.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_RECORD_SUMMARY_FILE> entity)
        {
            // If no batch model is posted, entity?.Data evaluates to null instead of throwing, and
            // only that Data member reaches WitBantchUpdate.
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
            // One string carries all the keys; WitRealBatchDelete decides how to split it and
            // delete the rows.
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
        public JsonActionResult<T_CM_DRILL_RECORD_SUMMARY_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single summary-file entity via WitEntity, with the same null predicate and
            // KeywordFilter as the list query.
            return WitEntity((Expression<Func<T_CM_DRILL_RECORD_SUMMARY_FILE, bool>>)null, filter);
        }
        #endregion
    }
}

/*
 * Serves CRUD endpoints under api/CM/DrillRecordDepartment for T_CM_DRILL_RECORD_DEPARTMENT rows,
 * with each action doing nothing but forwarding its bound input to a matching Wit helper inherited
 * from AuthorizeApiController<T>. Reads post a KeywordFilter or KeywordPageFilter in the body and
 * supply a null typed predicate, so any narrowing of results depends on that filter alone. Single
 * and batch deletes are GET requests with their keys taken from the request. Single and batch
 * updates are POST requests carrying JSON. The controller keeps no fields of its own between
 * calls.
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
    /// 演练记录-部门 
    /// </summary>
    [Route("api/CM/DrillRecordDepartment")]
    public class DrillRecordDepartmentController : AuthorizeApiController<T_CM_DRILL_RECORD_DEPARTMENT>
    {
        #region 数据查询
        /// <summary>
        /// 根据模型查询实体集合
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Casting null to Expression<Func<T_CM_DRILL_RECORD_DEPARTMENT, bool>> fixes its type
            // for overload resolution. A bare null would carry no type.
            return this.WitEntities((Expression<Func<T_CM_DRILL_RECORD_DEPARTMENT, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型查询排序实体集合
        /// </summary> 
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same arguments as Entities, but sent to the ordered helper, so any sort settings are
            // applied there.
            return this.WitOrderEntities((Expression<Func<T_CM_DRILL_RECORD_DEPARTMENT, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型分页数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_DRILL_RECORD_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter comes from the body, and the result type is PagedActionResult rather
            // than a plain list wrapper.
            return this.WitPaged((Expression<Func<T_CM_DRILL_RECORD_DEPARTMENT, bool>>)null, pageFilter);
        }

        /// <summary>
        /// 根据模型分页排序数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_RECORD_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sorted paging variant; the arguments are identical to Paged.
            return this.WitOrderPaged((Expression<Func<T_CM_DRILL_RECORD_DEPARTMENT, bool>>)null, pageFilter);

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
            // A GET route with the key bound by name from the request, such as ?id= in the query
            // string. A request without it passes null to WitRealDelete.
            return this.WitRealDelete(id); 
        }
        #endregion
        #region 数据更新
        /// <summary>
        /// 更新实体记录
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_RECORD_DEPARTMENT entity)
        {
            // The body is deserialized into the entity type itself; a missing body reaches
            // WitUpdate as null.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_RECORD_DEPARTMENT> entity)
        {
            // entity?.Data yields null rather than a NullReferenceException when no batch model
            // was posted.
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
            // The ids string is forwarded untouched; parsing it into individual keys happens in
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
        public JsonActionResult<T_CM_DRILL_RECORD_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            // Single-record read: same null predicate and KeywordFilter as Entities, but WitEntity
            // returns one entity instead of a collection.
            return WitEntity((Expression<Func<T_CM_DRILL_RECORD_DEPARTMENT, bool>>)null, filter);
        }
        #endregion
    }
}

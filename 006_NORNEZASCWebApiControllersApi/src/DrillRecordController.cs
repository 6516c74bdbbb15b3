/*
 * Exposes HTTP endpoints under api/CM/DrillRecord for the T_CM_DRILL_RECORD entity, and every
 * action hands its input straight to a Wit helper of the AuthorizeApiController<T> base class.
 * Queries and single reads take a keyword filter from the JSON body and pass a null predicate, so
 * this controller adds no condition of its own. Deletes are GET requests that read the id or ids
 * from the request. Updates post either one entity or a batch model in the body. The class
 * declares no fields of its own.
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
    /// 演练记录 
    /// </summary>
    [Route("api/CM/DrillRecord")]
    public class DrillRecordController : AuthorizeApiController<T_CM_DRILL_RECORD>
    {
        #region 数据查询
        /// <summary>
        /// 根据模型查询实体集合
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // The cast gives null a concrete expression type, so the compiler binds to the
            // overload that takes a predicate. No condition is added beyond the body filter.
            return this.WitEntities((Expression<Func<T_CM_DRILL_RECORD, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型查询排序实体集合
        /// </summary> 
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Built like Entities; only the helper differs, and it is the ordered variant, so
            // sorting is handled there and not here.
            return this.WitOrderEntities((Expression<Func<T_CM_DRILL_RECORD, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型分页数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_DRILL_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes KeywordPageFilter rather than KeywordFilter and returns a PagedActionResult,
            // not a JsonActionResult wrapping a collection.
            return this.WitPaged((Expression<Func<T_CM_DRILL_RECORD, bool>>)null, pageFilter);
        }

        /// <summary>
        /// 根据模型分页排序数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, built the same way with a null predicate.
            return this.WitOrderPaged((Expression<Func<T_CM_DRILL_RECORD, bool>>)null, pageFilter);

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
            // Reached as GET api/CM/DrillRecord/Delete. The id is bound by name from the request,
            // for example ?id= in the query string, and a missing id goes on as null.
            return this.WitRealDelete(id); 
        }
        #endregion
        #region 数据更新
        /// <summary>
        /// 更新实体记录
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_RECORD entity)
        {
            // The whole entity comes from the JSON body; an empty body leaves entity null, and it
            // is passed on unchanged.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_RECORD> entity)
        {
            // The null-conditional operator passes null instead of throwing when the body is
            // missing, so WitBantchUpdate receives only the Data member.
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
            // All ids arrive in one string argument; how it is split into keys is left to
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
        public JsonActionResult<T_CM_DRILL_RECORD> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity rather than a collection, using the same null predicate and body
            // filter as Entities.
            return WitEntity((Expression<Func<T_CM_DRILL_RECORD, bool>>)null, filter);
        }
        #endregion
    }
}

/*
 * Handles HTTP requests under api/CM/DrillRecordStanderFile for T_CM_DRILL_RECORD_STANDER_FILE,
 * where each action is a one-line pass-through to a Wit helper provided by
 * AuthorizeApiController<T>. Listing, ordered listing, paging, ordered paging and single-record
 * reads take a keyword filter posted as JSON and give the helper a null typed predicate, so the
 * controller imposes no extra condition. Removal uses GET with the key or keys bound from the
 * request. Updates take either one entity or a batch wrapper from the body. No fields are declared
 * here, so the actions share no state within this class.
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
    /// 演练记录-演练标准化文件 
    /// </summary>
    [Route("api/CM/DrillRecordStanderFile")]
    public class DrillRecordStanderFileController : AuthorizeApiController<T_CM_DRILL_RECORD_STANDER_FILE>
    {
        #region 数据查询
        /// <summary>
        /// 根据模型查询实体集合
        /// </summary>
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_STANDER_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is cast to the entity's predicate expression type so that overload resolution
            // can select the predicate-taking helper; the filter alone shapes the query.
            return this.WitEntities((Expression<Func<T_CM_DRILL_RECORD_STANDER_FILE, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型查询排序实体集合
        /// </summary> 
        /// <param name="filter">查询条件</param>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_RECORD_STANDER_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, routed to the ordered helper, which is where sorting takes
            // place.
            return this.WitOrderEntities((Expression<Func<T_CM_DRILL_RECORD_STANDER_FILE, bool>>)null, filter);
        }

        /// <summary>
        /// 根据模型分页数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_DRILL_RECORD_STANDER_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging variant: it takes KeywordPageFilter from the body and returns
            // PagedActionResult instead of a collection wrapper.
            return this.WitPaged((Expression<Func<T_CM_DRILL_RECORD_STANDER_FILE, bool>>)null, pageFilter);
        }

        /// <summary>
        /// 根据模型分页排序数据
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_RECORD_STANDER_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sorted counterpart of Paged, with an identical argument list.
            return this.WitOrderPaged((Expression<Func<T_CM_DRILL_RECORD_STANDER_FILE, bool>>)null, pageFilter);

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
            // Reached as GET api/CM/DrillRecordStanderFile/Delete. The id binds by name from the
            // request, for example ?id= in the query string, and arrives as null if absent.
            return this.WitRealDelete(id); 
        }
        #endregion
        #region 数据更新
        /// <summary>
        /// 更新实体记录
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_RECORD_STANDER_FILE entity)
        {
            // The JSON body is bound straight to the entity type; with no body, WitUpdate receives
            // null.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_RECORD_STANDER_FILE> entity)
        {
            // The null-conditional access avoids throwing on a missing batch model and forwards
            // just its Data member to WitBantchUpdate.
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
            // The keys come as a single string that is passed unchanged; WitRealBatchDelete is
            // responsible for breaking it apart.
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
        public JsonActionResult<T_CM_DRILL_RECORD_STANDER_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Single-entity lookup, built like Entities but returning one
            // T_CM_DRILL_RECORD_STANDER_FILE through WitEntity.
            return WitEntity((Expression<Func<T_CM_DRILL_RECORD_STANDER_FILE, bool>>)null, filter);
        }
        #endregion
    }
}

/*
 * Provides HTTP endpoints under api/SE/TrainRecord to query and change T_SE_TRAIN_RECORD records,
 * in plain, ordered and paged forms, plus single lookup, create or update, and single or batch
 * deletes. Every action delegates in one line to a Wit helper inherited from
 * AuthorizeApiController and returns that helper's result directly. No field or shared state lives
 * in this class. Model-bearing calls use POST with JSON bodies, while deletes use GET with
 * query-string identifiers.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api {
    /// <summary>
    /// TrainRecord接口
    /// </summary>
    [Route("api/SE/TrainRecord")]
    public class TrainRecordController : AuthorizeApiController<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD> {
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD列表集合</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD>> Entities([FromBody] KeywordFilter filter) {
            // Handles POST api/SE/TrainRecord/Entities; the KeywordFilter body is passed on with
            // null as the first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询排序列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD列表集合</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD>> OrderEntities([FromBody] KeywordFilter filter) {
            // Same request shape as Entities; only the inherited helper differs, WitOrderEntities.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD分页列表</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD> Paged([FromBody] KeywordPageFilter pageFilter) {
            // No paging checks occur here; a missing body means WitPaged receives null.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 查询排序分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD分页列表</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter) {
            // Ordered paging variant that forwards the same KeywordPageFilter type to
            // WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象业务实现
        /// </summary>
        /// <param name="id">实体对象标识</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            // id is bound from the query string, e.g. GET api/SE/TrainRecord/Delete?id=abc, and is
            // null when omitted.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_RECORD实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] MS.Domain.Entities.SE.T_SE_TRAIN_RECORD entity) {
            // One route serves both create and modify; the entity is sent to WitUpdate unchecked.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_RECORD实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD> entity) {
            // With an empty or unbindable body, entity is null and the null-conditional hands null
            // to WitBantchUpdate instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除实体对象业务实现
        /// </summary>
        /// <param name="ids">实体对象标识集合</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            // ids is a single raw query-string value, forwarded without parsing.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体对象业务实现
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD实体对象</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD> Get([FromBody] KeywordFilter filter) {
            // Looks up one record by the posted KeywordFilter using WitEntity.
            return WitEntity(null, filter);
        }
    }
}

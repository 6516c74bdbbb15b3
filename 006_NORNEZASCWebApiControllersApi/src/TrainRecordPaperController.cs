/*
 * Offers HTTP endpoints under api/SE/TrainRecordPaper for reading and writing
 * T_SE_TRAIN_RECORD_PAPER records: plain, ordered and paged queries, single lookup, create or
 * update, and single or batch deletes. Each action is a stateless one-line call into a Wit helper
 * inherited from AuthorizeApiController, and the helper's result is returned without change. POST
 * actions read JSON bodies, while the two delete actions are GET with query-string identifiers.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api {
    /// <summary>
    /// TrainRecordPaper接口
    /// </summary>
    [Route("api/SE/TrainRecordPaper")]
    public class TrainRecordPaperController : AuthorizeApiController<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER> {
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_PAPER列表集合</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER>> Entities([FromBody] KeywordFilter filter) {
            // Handles POST api/SE/TrainRecordPaper/Entities; the KeywordFilter body is forwarded
            // with null as the first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询排序列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_PAPER列表集合</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER>> OrderEntities([FromBody] KeywordFilter filter) {
            // Input matches Entities; only the helper changes, to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_PAPER分页列表</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER> Paged([FromBody] KeywordPageFilter pageFilter) {
            // Paging values are not inspected here; an absent body gives WitPaged a null filter.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 查询排序分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_PAPER分页列表</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER> OrderPaged([FromBody] KeywordPageFilter pageFilter) {
            // Ordered paging counterpart that sends the same filter type to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象业务实现
        /// </summary>
        /// <param name="id">实体对象标识</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            // id binds from the query string on this GET, e.g. TrainRecordPaper/Delete?id=abc, and
            // is null when missing.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_RECORD_PAPER实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER entity) {
            // A single endpoint for create and modify; the entity passes to WitUpdate as bound.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_RECORD_PAPER实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER> entity) {
            // When the body is empty or unbindable, the null-conditional passes null to
            // WitBantchUpdate instead of throwing in this action.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除实体对象业务实现
        /// </summary>
        /// <param name="ids">实体对象标识集合</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            // ids reaches WitRealBatchDelete as one raw string, not split here.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体对象业务实现
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_PAPER实体对象</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_PAPER> Get([FromBody] KeywordFilter filter) {
            // Fetches one record matching the posted KeywordFilter through WitEntity.
            return WitEntity(null, filter);
        }
    }
}

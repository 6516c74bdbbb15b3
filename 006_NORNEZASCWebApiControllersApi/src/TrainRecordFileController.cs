/*
 * Exposes HTTP endpoints under api/SE/TrainRecordFile that query and maintain
 * T_SE_TRAIN_RECORD_FILE records: list and paged reads with ordered forms, single lookup, create
 * or update, and deletion one at a time or in bulk. The class stores nothing. Each action just
 * forwards its bound argument to a corresponding Wit helper inherited from AuthorizeApiController
 * and returns that outcome unchanged. JSON bodies arrive via POST, and both delete actions are GET
 * with identifiers in the query string.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api {
    /// <summary>
    /// TrainRecordFile接口
    /// </summary>
    [Route("api/SE/TrainRecordFile")]
    public class TrainRecordFileController : AuthorizeApiController<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE> {
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_FILE列表集合</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE>> Entities([FromBody] KeywordFilter filter) {
            // Handles POST api/SE/TrainRecordFile/Entities, forwarding the filter body as is with
            // null in the first slot.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询排序列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_FILE列表集合</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter) {
            // Takes the same input as Entities but routes to WitOrderEntities, the only point of
            // difference.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_FILE分页列表</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter) {
            // The page filter goes through unchecked, so a missing body arrives at WitPaged as
            // null.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 查询排序分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_FILE分页列表</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter) {
            // Ordered form of Paged; the KeywordPageFilter is passed to WitOrderPaged with a null
            // first argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象业务实现
        /// </summary>
        /// <param name="id">实体对象标识</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            // On this GET, id comes from the query string, e.g. TrainRecordFile/Delete?id=abc, and
            // is null if not supplied.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_RECORD_FILE实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE entity) {
            // Create and modify share this endpoint; the posted entity reaches WitUpdate without
            // checks in this method.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_RECORD_FILE实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE> entity) {
            // Reading Data through ?. means a null body yields a null argument to WitBantchUpdate
            // rather than an exception here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除实体对象业务实现
        /// </summary>
        /// <param name="ids">实体对象标识集合</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            // The ids value stays one unparsed string when passed on; this action does no
            // splitting.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体对象业务实现
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_RECORD_FILE实体对象</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_RECORD_FILE> Get([FromBody] KeywordFilter filter) {
            // Returns one record chosen by the posted filter via WitEntity.
            return WitEntity(null, filter);
        }
    }
}

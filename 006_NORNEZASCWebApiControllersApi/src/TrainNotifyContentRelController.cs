/*
 * Serves HTTP endpoints under api/SE/TrainNotifyContentRel that read and write
 * T_SE_TRAIN_NOTIFY_CONTENT_REL records: plain, ordered and paged queries, single-record lookup,
 * create or update, and deletes, singly or in batches. No action holds state or logic of its own.
 * Each forwards its bound input unchanged to a matching Wit helper inherited from
 * AuthorizeApiController and returns that result as is.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api {
    /// <summary>
    /// TrainNotifyContentRel接口
    /// </summary>
    [Route("api/SE/TrainNotifyContentRel")]
    public class TrainNotifyContentRelController : AuthorizeApiController<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL> {
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_CONTENT_REL列表集合</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL>> Entities([FromBody] KeywordFilter filter) {
            // Handles POST api/SE/TrainNotifyContentRel/Entities; null fills the first argument
            // and the body's KeywordFilter is passed on untouched.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询排序列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_CONTENT_REL列表集合</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL>> OrderEntities([FromBody] KeywordFilter filter) {
            // Takes the same input as Entities, so the two endpoints differ only in routing to
            // WitOrderEntities instead of WitEntities.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_CONTENT_REL分页列表</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL> Paged([FromBody] KeywordPageFilter pageFilter) {
            // Nothing here checks or defaults paging values, so a missing JSON body reaches
            // WitPaged as a null pageFilter.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 查询排序分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_CONTENT_REL分页列表</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL> OrderPaged([FromBody] KeywordPageFilter pageFilter) {
            // The ordered counterpart of Paged: it takes the same KeywordPageFilter and hands it
            // to WitOrderPaged with a null first argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象业务实现
        /// </summary>
        /// <param name="id">实体对象标识</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            // Because this is a GET, id binds from the query string, e.g. Delete?id=abc, and
            // arrives as null when that key is absent.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_NOTIFY_CONTENT_REL实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL entity) {
            // One endpoint covers both create and modify; the posted entity goes to WitUpdate
            // without any field checks here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_NOTIFY_CONTENT_REL实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL> entity) {
            // The null-conditional read sends null to WitBantchUpdate when the body is empty or
            // fails to bind, instead of throwing here; only the wrapper's Data is used.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除实体对象业务实现
        /// </summary>
        /// <param name="ids">实体对象标识集合</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            // ids comes in as a single query-string value and is neither split nor checked here.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体对象业务实现
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_CONTENT_REL实体对象</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_CONTENT_REL> Get([FromBody] KeywordFilter filter) {
            // Fetches one record matching the posted KeywordFilter through the inherited
            // WitEntity.
            return WitEntity(null, filter);
        }
    }
}

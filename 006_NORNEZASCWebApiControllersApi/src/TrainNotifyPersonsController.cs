/*
 * Exposes CRUD endpoints under api/SE/TrainNotifyPersons for T_SE_TRAIN_NOTIFY_PERSONS records:
 * list and paged queries with ordered variants, one-record lookup, create or update, and single or
 * batch deletion. The controller keeps no state. Every action is a one-line pass-through to an
 * inherited Wit helper of AuthorizeApiController, whose result goes back to the caller unchanged.
 * Bodies are JSON on POST, while both deletes are GET with query-string identifiers.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api {
    /// <summary>
    /// TrainNotifyPersons接口
    /// </summary>
    [Route("api/SE/TrainNotifyPersons")]
    public class TrainNotifyPersonsController : AuthorizeApiController<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS> {
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_PERSONS列表集合</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS>> Entities([FromBody] KeywordFilter filter) {
            // Handles POST api/SE/TrainNotifyPersons/Entities; the body filter is forwarded as is,
            // with null as the helper's first argument.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询排序列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_PERSONS列表集合</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS>> OrderEntities([FromBody] KeywordFilter filter) {
            // Takes input identical to Entities; the only change is that WitOrderEntities does the
            // work.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_PERSONS分页列表</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS> Paged([FromBody] KeywordPageFilter pageFilter) {
            // The paging filter is not validated here, so an absent body reaches WitPaged as null.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 查询排序分页列表
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_PERSONS分页列表</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS> OrderPaged([FromBody] KeywordPageFilter pageFilter) {
            // Works like Paged but delegates to WitOrderPaged, again with null as the first
            // argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象业务实现
        /// </summary>
        /// <param name="id">实体对象标识</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            // As a GET action, id is read from the query string, e.g.
            // TrainNotifyPersons/Delete?id=abc; a missing key gives null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_NOTIFY_PERSONS实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS entity) {
            // Serves both insert and modify through WitUpdate; the bound entity is passed straight
            // on.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量创建和修改实体对象业务实现
        /// </summary>
        /// <param name="entity">T_SE_TRAIN_NOTIFY_PERSONS实体对象</param>
        /// <returns>是否操作成功</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS> entity) {
            // entity?.Data guards against a null wrapper, so an empty or unbindable body passes
            // null to WitBantchUpdate rather than failing in this method.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除实体对象业务实现
        /// </summary>
        /// <param name="ids">实体对象标识集合</param>
        /// <returns>是否操作成功</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            // The whole ids string is handed over unparsed; this action does no splitting or
            // validation.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询实体对象业务实现
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>T_SE_TRAIN_NOTIFY_PERSONS实体对象</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<MS.Domain.Entities.SE.T_SE_TRAIN_NOTIFY_PERSONS> Get([FromBody] KeywordFilter filter) {
            // Returns the single record selected by the posted filter through WitEntity.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Exposes T_HM_OPERATION_INSTRUCTION_FILE records over HTTP under api/HM/OperationInstructionFile,
 * with each action a one-line pass-through to a Wit-prefixed helper inherited from
 * AuthorizeApiController. Read actions take a KeywordFilter or KeywordPageFilter from the JSON
 * body and pass null as the helper's first argument. Write actions take an entity or a
 * BatchUpdateModel body, while the two deletes are GET routes reading ids from the query string.
 * The class declares no fields, so every response is exactly what the inherited helper returns.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业指导书附件表(T_HM_OPERATION_INSTRUCTION_FILE)表服务接口
    /// </summary>
    [Route("api/HM/OperationInstructionFile")]
    public class OperationInstructionFileController : AuthorizeApiController<T_HM_OPERATION_INSTRUCTION_FILE>
    {
        #region 查询
        /// <summary>
        /// 获取T_HM_OPERATION_INSTRUCTION_FILE列表（通过前端指定过滤条件）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_INSTRUCTION_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Forwards the body filter unchanged, with null as the first argument; the matching
            // rules and the response shape are decided by WitEntities.
            var result = WitEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_INSTRUCTION_FILE列表(排序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_INSTRUCTION_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same call pattern as Entities; only the helper differs, so any ordering rules live
            // in WitOrderEntities.
            var result = WitOrderEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_INSTRUCTION_FILE列表(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_INSTRUCTION_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter rather than a KeywordFilter and returns PagedActionResult,
            // so clients that need paging call this route instead of Entities.
            var result = WitPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_INSTRUCTION_FILE列表(排序、分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_INSTRUCTION_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same KeywordPageFilter input as Paged; calling WitOrderPaged instead of WitPaged is
            // the only difference between the two routes.
            var result = WitOrderPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 查询单个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_OPERATION_INSTRUCTION_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Reuses the KeywordFilter input of Entities but returns a single entity; which match
            // is picked, and what comes back when none match, is up to WitEntity.
            var result = WitEntity(null, filter);

            return result;
        }
        #endregion

        #region 新增、编辑、删除
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route template has no placeholder and the action is GET, so id is bound from the
            // query string, as in Delete?id=value.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_INSTRUCTION_FILE entity)
        {
            // The whole entity is read from the JSON body and handed to WitUpdate as is; this
            // action checks no fields itself.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_INSTRUCTION_FILE> entity)
        {
            // Only the Data member of the wrapper is passed on; because of the null-conditional, a
            // missing body sends null to WitBantchUpdate rather than throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除多条记录
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string value; how it is split into separate keys is left to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        #endregion
    }
}

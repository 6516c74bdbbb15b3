/*
 * Provides HTTP access to T_FO_CHANGE_SHIFT_RECORD_FILE records beneath
 * api/FO/ChangeShiftRecordFile, with each action route appended, for example POST
 * api/FO/ChangeShiftRecordFile/Update. Every action is a thin pass-through: model binding fills
 * its parameter, one inherited Wit-prefixed method of AuthorizeApiController does the work for
 * this entity type, and its return value goes back to the client unchanged. Lists, pages, single
 * records, updates and deletes all follow this path, and no per-request state is held by the
 * controller itself.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// 换班记录文件
    /// </summary>
    [Route("api/FO/ChangeShiftRecordFile")]
    public class ChangeShiftRecordFileController: AuthorizeApiController<T_FO_CHANGE_SHIFT_RECORD_FILE>
    {
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The query criteria are bound from the request body, and null goes in as the leading
            // argument of WitEntities.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Shares its input and null first argument with Entities, but calls WitOrderEntities.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Binds a KeywordPageFilter from the body and returns the inherited method's
            // PagedActionResult as it is.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged except that WitOrderPaged handles the request.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no FromBody attribute, the string id binds from the query string, for example
            // Delete?id=file1, and arrives as null when missing.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CHANGE_SHIFT_RECORD_FILE entity)
        {
            // The body is deserialized into the entity, which is handed on with no validation at
            // this level.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CHANGE_SHIFT_RECORD_FILE> entity)
        {
            // Only the Data member of the batch model is forwarded, and a null model yields null
            // through the null-conditional access.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Receives every id in a single query-string value and forwards that string unchanged.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 通过id获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CHANGE_SHIFT_RECORD_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record found from a KeywordFilter body, the same input type the list
            // actions take.
            return WitEntity(null, filter);
        }
    }
}

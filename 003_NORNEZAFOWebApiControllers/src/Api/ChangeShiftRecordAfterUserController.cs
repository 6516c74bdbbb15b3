/*
 * Exposes HTTP endpoints for T_FO_CHANGE_SHIFT_RECORD_AFTER_USER records under the route prefix
 * api/FO/ChangeShiftRecordAfterUser. Each action's own Route is appended to that prefix, so POST
 * api/FO/ChangeShiftRecordAfterUser/Paged reaches Paged. No action holds logic of its own: it
 * binds its input, hands it to one inherited Wit-prefixed method of AuthorizeApiController, and
 * returns that method's result unchanged. The controller declares no fields, so actions share no
 * state and need no particular call order.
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
    /// 换班记录被换人
    /// </summary>
    [Route("api/FO/ChangeShiftRecordAfterUser")]
    public class ChangeShiftRecordAfterUserController: AuthorizeApiController<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER>
    {
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter is read from the JSON request body, and the first argument is passed as
            // null, as in every query action here.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same body and null first argument as Entities; only the inherited method
            // called differs.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter body carries the paging criteria, and the result comes back as
            // a PagedActionResult rather than a JsonActionResult.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Differs from Paged only in calling WitOrderPaged.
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
            // A GET action: id has no FromBody, so it binds from the query string, for example
            // Delete?id=42, and is null when the query omits it.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CHANGE_SHIFT_RECORD_AFTER_USER entity)
        {
            // The whole entity is bound from the body and passed on as is; no field is checked
            // here.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER> entity)
        {
            // The null-conditional operator passes null to WitBantchUpdate when the body binds to
            // null, instead of throwing here; otherwise only the Data member is forwarded.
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
            // All ids arrive as one query-string value; this action does not split it and passes
            // the string whole.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 通过id获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER> Get([FromBody] KeywordFilter filter)
        {
            // Looks the record up with a KeywordFilter body, the same type Entities takes, rather
            // than with a bare id parameter.
            return WitEntity(null, filter);
        }
    }
}

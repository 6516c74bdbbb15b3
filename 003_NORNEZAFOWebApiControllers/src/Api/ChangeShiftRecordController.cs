/*
 * Serves T_FO_CHANGE_SHIFT_RECORD records over HTTP by joining the class route
 * api/FO/ChangeShiftRecord with each action's route, so GET api/FO/ChangeShiftRecord/BatchDelete
 * reaches BatchDelete. Each action only binds its request data, forwards it to a single inherited
 * Wit-prefixed method of AuthorizeApiController, and returns that result untouched. Query, paging,
 * update, delete and get requests therefore get whatever behaviour the base class supplies for
 * this entity type. No fields are declared, so no state carries over between calls.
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
    /// 换班记录
    /// </summary>
    [Route("api/FO/ChangeShiftRecord")]
    public class ChangeShiftRecordController: AuthorizeApiController<T_FO_CHANGE_SHIFT_RECORD>
    {
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // The KeywordFilter comes from the POST body, and null is passed as the first argument
            // of the inherited query.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities but routes it to WitOrderEntities instead.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging details travel inside the KeywordPageFilter body, and the paged wrapper type
            // is returned directly.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes the same input as Paged; only the inherited method called is WitOrderPaged.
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
            // Because it is a GET with a plain string parameter, id is taken from the query
            // string, as in Delete?id=7, and is null if absent.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CHANGE_SHIFT_RECORD entity)
        {
            // The record arrives in the JSON body and is forwarded without any checks in this
            // controller.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CHANGE_SHIFT_RECORD> entity)
        {
            // If the body yields no model, entity?.Data evaluates to null rather than raising an
            // exception here, and that null is forwarded.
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
            // The ids string is forwarded exactly as received from the query string, with no
            // parsing in this action.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 通过id获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CHANGE_SHIFT_RECORD> Get([FromBody] KeywordFilter filter)
        {
            // Uses a filter body rather than an id parameter to identify the single record to
            // return.
            return WitEntity(null, filter);
        }
    }
}

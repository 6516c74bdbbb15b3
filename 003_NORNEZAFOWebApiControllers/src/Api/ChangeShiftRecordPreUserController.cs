/*
 * Routes HTTP requests for T_FO_CHANGE_SHIFT_RECORD_PRE_USER records under
 * api/FO/ChangeShiftRecordPreUser, appending each action's route so that POST
 * api/FO/ChangeShiftRecordPreUser/Get reaches Get. The actions add no behaviour: each binds its
 * argument from the body or query string, calls one inherited Wit-prefixed method of
 * AuthorizeApiController typed to this entity, and returns the result as given. The controller has
 * no fields, so calls are independent of each other and may arrive in any order.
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
    /// 换班记录操作人
    /// </summary>
    [Route("api/FO/ChangeShiftRecordPreUser")]
    public class ChangeShiftRecordPreUserController: AuthorizeApiController<T_FO_CHANGE_SHIFT_RECORD_PRE_USER>
    {
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD_PRE_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // The body is bound to a KeywordFilter, and the inherited list query receives null as
            // its first argument.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 无分页条件查询数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CHANGE_SHIFT_RECORD_PRE_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same arguments as Entities; only the target method is WitOrderEntities.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD_PRE_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page request comes from the body as a KeywordPageFilter, and the inherited
            // PagedActionResult is returned unchanged.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页条件查
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CHANGE_SHIFT_RECORD_PRE_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Follows Paged step for step but calls WitOrderPaged.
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
            // This is a GET whose string id binds from the query string, as in Delete?id=u5; an
            // omitted id reaches WitRealDelete as null.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CHANGE_SHIFT_RECORD_PRE_USER entity)
        {
            // Forwards the body-bound entity directly; nothing is inspected or altered in this
            // action.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CHANGE_SHIFT_RECORD_PRE_USER> entity)
        {
            // entity?.Data short-circuits to null when the batch body is missing, so the null
            // reaches WitBantchUpdate instead of failing here.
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
            // The ids value is one query-string string, passed on whole without being split here.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 通过id获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CHANGE_SHIFT_RECORD_PRE_USER> Get([FromBody] KeywordFilter filter)
        {
            // Identifies the record to fetch through a KeywordFilter body rather than through an
            // id argument.
            return WitEntity(null, filter);
        }
    }
}

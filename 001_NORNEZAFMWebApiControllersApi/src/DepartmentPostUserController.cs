/*
 * Wires HTTP endpoints for T_FM_DEPARTMENT_POST_USER records to inherited AuthorizeApiController
 * helpers, each action being a single pass-through call. List, paged and single-record reads
 * expect a filter in the JSON body. The two delete actions are GETs that read ids from the query
 * string. The two update actions expect the entity, or a BatchUpdateModel around it, in the body.
 * The base class's generic argument decides the entity type every helper operates on.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 核定维修岗位人员名单_T_FM_DEPARTMENT_POST_USER
    /// </summary>
    [Route("api/FM/DepartmentPostUser")]
    public class DepartmentPostUserController : AuthorizeApiController<T_FM_DEPARTMENT_POST_USER>
    {

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_POST_USER>> Entities(
            [FromBody]KeywordFilter filter)
        {
            // A null first argument plus the posted filter is all that reaches WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_POST_USER>> OrderEntities(
            [FromBody]KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities; inputs and result type are
            // the same.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_POST_USER> Paged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Switches to KeywordPageFilter and PagedActionResult, which carry the paging
            // information that the plain list types lack.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_POST_USER> OrderPaged(
            [FromBody]KeywordPageFilter pageFilter)
        {
            // Shaped exactly like Paged except for the helper it calls.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this is a GET with a simple string parameter and no matching route segment,
            // the id is read from the query string, for example Delete?id=value.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update(
            [FromBody]T_FM_DEPARTMENT_POST_USER entity)
        {
            // Model binding fills the entity from the JSON body; the method adds no check before
            // calling WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate(
            [FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FM_DEPARTMENT_POST_USER> entity)
        {
            // Unwraps Data from the posted BatchUpdateModel; ?. turns a null wrapper into a null
            // argument instead of an exception here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids travel in one query-string value and reach WitRealBatchDelete as a single
            // unparsed string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_POST_USER> Get(
            [FromBody]KeywordFilter filter)
        {
            // Returns one record rather than a list, with the same null first argument as the
            // query endpoints.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Routes requests for T_HM_OPERATION_LINK_POST records under api/HM/OperationLinkPost, with each
 * action only returning what its inherited Wit-prefixed helper from AuthorizeApiController
 * produces. Read routes bind a KeywordFilter or KeywordPageFilter from the body and call the
 * helper with null as its first argument. Update routes bind the entity, or a BatchUpdateModel
 * whose Data is forwarded, from the body. Deletes are GET requests carrying keys in the query
 * string, and the controller has no fields of its own.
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
    /// 作业内容岗位表(T_HM_OPERATION_LINK_POST)表服务接口
    /// </summary>
    [Route("api/HM/OperationLinkPost")]
    public class OperationLinkPostController : AuthorizeApiController<T_HM_OPERATION_LINK_POST>
    {
        #region 查询
        /// <summary>
        /// 获取T_HM_OPERATION_LINK_POST列表（通过前端指定过滤条件）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK_POST>> Entities([FromBody] KeywordFilter filter)
        {
            // The caller's filter goes through untouched with null first; WitEntities produces the
            // returned list.
            var result = WitEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_POST列表(排序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK_POST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same shape as Entities; the ordering logic sits in WitOrderEntities, the only thing
            // that changes.
            var result = WitOrderEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_POST列表(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_LINK_POST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page-aware variant: a KeywordPageFilter in, a PagedActionResult out, in contrast to
            // the list routes.
            var result = WitPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_POST列表(排序、分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_LINK_POST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Matches Paged in input and return type; only the helper, WitOrderPaged, differs.
            var result = WitOrderPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 查询单个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_OPERATION_LINK_POST> Get([FromBody] KeywordFilter filter)
        {
            // Same KeywordFilter input as Entities, yet a single T_HM_OPERATION_LINK_POST comes
            // back; WitEntity picks the record and handles the no-match case.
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
            // The route has no placeholder and uses GET, so id is taken from the query string,
            // such as Delete?id=value.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_LINK_POST entity)
        {
            // Passes the entity bound from the JSON body to WitUpdate without any check in this
            // action.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_LINK_POST> entity)
        {
            // Only Data is taken from the batch wrapper; with the null-conditional, a missing body
            // yields null for WitBantchUpdate rather than an exception here.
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
            // The raw ids string is handed to WitRealBatchDelete, which is where it is split into
            // individual keys.
            return WitRealBatchDelete(ids);
        }
        #endregion
    }
}

/*
 * Provides CRUD-style endpoints for T_HM_OPERATION_LINK_EVALUATE_RISK at
 * api/HM/OperationLinkEvaluateRisk, each of them returning the result of one Wit-prefixed helper
 * from the AuthorizeApiController base. The four list routes and Get take their filter from the
 * JSON body and pass null as the first helper argument. Update and BatchUpdate read entities from
 * the body, BatchUpdate through the Data member of a wrapper model. Delete and BatchDelete are GET
 * actions whose keys come from the query string, and the class itself keeps no fields.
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
    /// 工作环节评估风险表(T_HM_OPERATION_LINK_EVALUATE_RISK)表服务接口
    /// </summary>
    [Route("api/HM/OperationLinkEvaluateRisk")]
    public class OperationLinkEvaluateRiskController : AuthorizeApiController<T_HM_OPERATION_LINK_EVALUATE_RISK>
    {
        #region 查询
        /// <summary>
        /// 获取T_HM_OPERATION_LINK_EVALUATE_RISK列表（通过前端指定过滤条件）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK_EVALUATE_RISK>> Entities([FromBody] KeywordFilter filter)
        {
            // The body filter is forwarded as received alongside null; whatever WitEntities builds
            // is returned unchanged.
            var result = WitEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_EVALUATE_RISK列表(排序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK_EVALUATE_RISK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities exactly apart from the helper, so ordering is determined inside
            // WitOrderEntities.
            var result = WitOrderEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_EVALUATE_RISK列表(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_LINK_EVALUATE_RISK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Switches to KeywordPageFilter and PagedActionResult, which is what separates the
            // paged routes from the plain list routes.
            var result = WitPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_EVALUATE_RISK列表(排序、分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_LINK_EVALUATE_RISK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same input and return type as Paged; only WitOrderPaged replaces WitPaged.
            var result = WitOrderPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 查询单个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_OPERATION_LINK_EVALUATE_RISK> Get([FromBody] KeywordFilter filter)
        {
            // Shares the KeywordFilter input with Entities but returns one record; WitEntity
            // decides which record and what is returned when there is no match.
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
            // GET with no route placeholder means id binds from the query string, as in
            // Delete?id=value.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_LINK_EVALUATE_RISK entity)
        {
            // Sends the body-bound entity to WitUpdate unchanged; nothing is checked in this
            // action before the call.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_LINK_EVALUATE_RISK> entity)
        {
            // Forwards only the wrapper's Data; thanks to the null-conditional, a null body is
            // passed on as null rather than failing in this method.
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
            // ids is a single query-string value, and splitting it into keys is the job of
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        #endregion
    }
}

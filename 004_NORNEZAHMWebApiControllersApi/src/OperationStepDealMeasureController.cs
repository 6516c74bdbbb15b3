/*
 * Maps HTTP routes under api/HM/OperationStepDealMeasure onto T_HM_OPERATION_STEP_DEAL_MEASURE
 * records, each action returning the result of one Wit-prefixed helper inherited from
 * AuthorizeApiController. List, paged and single-entity reads take a KeywordFilter or
 * KeywordPageFilter from the request body and pass null as the helper's first argument. Updates
 * read the entity, or a BatchUpdateModel whose Data is forwarded, from the body. Both deletes are
 * GET routes reading keys from the query string, and no fields are declared, so the actions share
 * no state here.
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
    /// 作业指导书作业步骤危险的处理措施表(T_HM_OPERATION_STEP_DEAL_MEASURE)表服务接口
    /// </summary>
    [Route("api/HM/OperationStepDealMeasure")]
    public class OperationStepDealMeasureController : AuthorizeApiController<T_HM_OPERATION_STEP_DEAL_MEASURE>
    {
        #region 查询
        /// <summary>
        /// 获取T_HM_OPERATION_STEP_DEAL_MEASURE列表（通过前端指定过滤条件）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP_DEAL_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            // Hands null and the unchanged body filter to WitEntities and returns its result
            // directly.
            var result = WitEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_STEP_DEAL_MEASURE列表(排序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP_DEAL_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Only the helper differs from Entities, so the sort applied is whatever
            // WitOrderEntities applies.
            var result = WitOrderEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_STEP_DEAL_MEASURE列表(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_STEP_DEAL_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses KeywordPageFilter and returns PagedActionResult, the distinction between the
            // paged routes and the list routes.
            var result = WitPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_STEP_DEAL_MEASURE列表(排序、分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_STEP_DEAL_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same input and output as Paged; WitOrderPaged is called in place of WitPaged.
            var result = WitOrderPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 查询单个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_OPERATION_STEP_DEAL_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities but returns one
            // T_HM_OPERATION_STEP_DEAL_MEASURE; the choice of record and the empty-result
            // behaviour belong to WitEntity.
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
            // Being GET with no placeholder in the route, id is read from the query string, as in
            // Delete?id=value.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_STEP_DEAL_MEASURE entity)
        {
            // The entity bound from the JSON body is sent to WitUpdate unchanged; this action
            // performs no checks.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_STEP_DEAL_MEASURE> entity)
        {
            // Forwards just the wrapper's Data; the null-conditional turns a null body into a null
            // argument instead of an exception in this method.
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
            // ids comes as one query-string value, and WitRealBatchDelete decides how it is
            // divided into separate keys.
            return WitRealBatchDelete(ids);
        }
        #endregion
    }
}

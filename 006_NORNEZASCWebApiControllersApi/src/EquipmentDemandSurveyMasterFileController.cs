/*
 * Provides HTTP endpoints for T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE records, with action routes
 * appended to api/CM/EquipmentDemandSurveyMasterFile, for instance POST
 * api/CM/EquipmentDemandSurveyMasterFile/Update. Each action is a single call to a Wit-prefixed
 * method of AuthorizeApiController whose result is returned untouched, so behaviour changes belong
 * in that base class. Queries and saves are POST requests with JSON bodies, while single and batch
 * deletes are GET requests carrying ids in the query string.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 台账附件资料控制器
    /// </summary>
    [Route("api/CM/EquipmentDemandSurveyMasterFile")]
    public class EquipmentDemandSurveyMasterFileController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE>
    {
        #region 方法
        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Calls WitEntities with null as its first argument and the filter from the request
            // body as its second.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 按主键排序，获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same call shape as Entities through WitOrderEntities, so changes to filter
            // handling belong in both actions.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The JSON body supplies the page filter, and WitPaged returns the page.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按主键排序，获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Follows Paged's argument pattern of null and then the filter.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Bound from the query, as in GET api/CM/EquipmentDemandSurveyMasterFile/Delete?id=15,
            // and passed on without any check.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体，无则创建，有则更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE entity)
        {
            // The posted entity reaches WitUpdate unchanged, with no checks in this action.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建或更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE> entity)
        {
            // The null-conditional operator turns a missing body into a null argument instead of
            // an exception here, and only the Data member is sent to WitBantchUpdate.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除,多个ID以英文逗号分割
        /// </summary> 
        /// <param name="ids">主键</param> 
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // A list like ids=2,4,6 is passed as one string and not split in this action.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter type as Entities but asks WitEntity for one record.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}

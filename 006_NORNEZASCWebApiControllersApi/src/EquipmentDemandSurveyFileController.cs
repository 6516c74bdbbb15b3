/*
 * Exposes HTTP endpoints for T_CM_EQUIPMENT_DEMAND_SURVEY_FILE records, with each action route
 * appended to api/CM/EquipmentDemandSurveyFile (for example POST
 * api/CM/EquipmentDemandSurveyFile/Paged). Every action hands its bound input to a Wit-prefixed
 * method of AuthorizeApiController and returns that result unchanged, so querying, saving and
 * deleting all happen in the base class. Reads and saves take JSON bodies by POST, and the two
 * deletes are GETs reading ids from the query string.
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
    [Route("api/CM/EquipmentDemandSurveyFile")]
    public class EquipmentDemandSurveyFileController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE>
    {
        #region 方法
        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument and the body-bound filter as the second, and
            // returns what WitEntities produces.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 按主键排序，获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same call shape as Entities, but through WitOrderEntities, so a change to filter
            // handling belongs in both actions.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values come in the JSON body, and WitPaged builds the paged result.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按主键排序，获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses the same null first argument as Paged.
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
            // The id is bound from the query string, as in GET
            // api/CM/EquipmentDemandSurveyFile/Delete?id=42, and is not checked here.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体，无则创建，有则更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY_FILE entity)
        {
            // The entity goes from the body to WitUpdate without checks at this level.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建或更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE> entity)
        {
            // With the null-conditional operator, a missing body passes null instead of throwing
            // here, and only Data is forwarded.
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
            // A value such as ids=1,2,3 is passed as one string and is not split here.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter shape as Entities but returns a single entity.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}

/*
 * Serves HTTP endpoints for T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER records under
 * api/CM/EquipmentDemandSurveyMaster, with each action route appended, such as POST
 * api/CM/EquipmentDemandSurveyMaster/Entities. Each action forwards its input to one Wit-prefixed
 * method of AuthorizeApiController and returns the result as given, and the controller keeps no
 * state. Lists, pages, single reads and saves use POST with JSON bodies. Both delete actions use
 * GET with ids in the query string.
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
    /// 设备台账控制器
    /// </summary>
    [Route("api/CM/EquipmentDemandSurveyMaster")]
    public class EquipmentDemandSurveyMasterController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>
    {
        #region 方法
        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>> Entities([FromBody] KeywordFilter filter)
        {
            // Gives null for the first argument of WitEntities and the body filter for the second.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 按主键排序，获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities through WitOrderEntities, so changes to filter handling belong in
            // both.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page request arrives as JSON, and WitPaged forms the paged reply.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按主键排序，获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses the same argument order as Paged: null first, then the page filter.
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
            // A request such as GET api/CM/EquipmentDemandSurveyMaster/Delete?id=7 binds id from
            // the query string, which WitRealDelete receives without checks.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体，无则创建，有则更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER entity)
        {
            // The whole record comes from the body and is passed to WitUpdate as is.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建或更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER> entity)
        {
            // With the null-conditional operator, an absent body passes null on rather than
            // throwing here, and only Data reaches the base.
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
            // The raw comma-separated text, like ids=3,5,8, is forwarded as one string.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter as Entities but yields one record rather than a collection.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}

/*
 * Exposes T_HM_RISK_RECORD_DETAIL_EQUIPMENT records at api/HM/RiskRecordDetailEquipment through
 * nine actions. Each action forwards its bound input to a Wit method inherited from
 * AuthorizeApiController<T>. Reads pass null and then the filter, and writes pass the entity, the
 * Data list or the id text. No field is held here, so requests are independent.
 */
using System;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.HM.WebApi.Controllers.Api
{

    /// <summary>
    /// Each action route is appended to this one, for example .../RiskRecordDetailEquipment/Paged,
    /// so renaming it changes every URL of the controller.
    /// </summary>
    [Route("api/HM/RiskRecordDetailEquipment")]
    public class RiskRecordDetailEquipmentController : AuthorizeApiController<T_HM_RISK_RECORD_DETAIL_EQUIPMENT>
    {
        /// <summary>
        /// 【通用基础数据】获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetailEquipment/Entities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL_EQUIPMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is the first argument and no condition is added here; the filter alone, as read
            // by WitEntities, decides what comes back.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】排序后获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetailEquipment/OrderEntities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL_EQUIPMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Binds the same way as Entities; any ordering comes from WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetailEquipment/Paged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL_EQUIPMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging values travel inside pageFilter, and the result type is PagedActionResult
            // rather than a plain list.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetailEquipment/OrderPaged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL_EQUIPMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Like Paged, but delegated to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 【通用基础数据】逻辑删除数据
        /// get:/api/HM/RiskRecordDetailEquipment/Delete
        /// </summary>
        /// <param name="id">删除数据的KeyID</param>
        /// <returns>逻辑删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // On this GET, the id is bound from the request and handed to WitRealDelete as
            // received, and its boolean is returned.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 【通用基础数据】更新一条数据
        /// post:/api/HM/RiskRecordDetailEquipment/Update
        /// </summary>
        /// <param name="entity">更新数据对象</param>
        /// <returns>更新结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<Boolean> Update([FromBody] T_HM_RISK_RECORD_DETAIL_EQUIPMENT entity)
        {
            // WitUpdate receives the deserialized body as one entity, and its boolean is returned
            // directly.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 【通用基础数据】更新一条或多条数据
        /// post:/api/HM/RiskRecordDetailEquipment/BatchUpdate
        /// </summary>
        /// <param name="entity">更新或插入的数据对象</param>
        /// <returns>更新或插入结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<Boolean> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_DETAIL_EQUIPMENT> entity)
        {
            // If no body is bound, entity?.Data yields null for WitBantchUpdate rather than a
            // NullReferenceException in this method.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 【通用基础数据】批量逻辑删除
        /// get:/api/HM/RiskRecordDetailEquipment/BatchDelete
        /// </summary>
        /// <param name="ids">删除数据的KeyID字符串,以逗号分割:ID,ID</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids holds several keys joined by commas, for example "a,b"; it is forwarded as one
            // string for WitRealBatchDelete to split.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 【通用基础数据】获取一条记录
        /// post:/api/HM/RiskRecordDetailEquipment/Get
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_DETAIL_EQUIPMENT> Get([FromBody] KeywordFilter filter)
        {
            // Reads a single record, using the same KeywordFilter as Entities and answered by
            // WitEntity.
            return WitEntity(null, filter);
        }
    }
}

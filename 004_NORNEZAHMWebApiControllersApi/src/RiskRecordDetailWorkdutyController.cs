/*
 * Handles T_HM_RISK_RECORD_DETAIL_WORKDUTY records through routes under
 * api/HM/RiskRecordDetailWorkduty. Every action delegates in one statement to a Wit method of
 * AuthorizeApiController<T>. The four list actions and Get pass null plus a filter, Update and
 * BatchUpdate pass entities, and the two deletes pass id text. No per-request state lives in this
 * class.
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
    /// This is the prefix for all nine action routes, for example
    /// api/HM/RiskRecordDetailWorkduty/Get. The type argument ties every inherited call to this
    /// entity.
    /// </summary>
    [Route("api/HM/RiskRecordDetailWorkduty")]
    public class RiskRecordDetailWorkdutyController : AuthorizeApiController<T_HM_RISK_RECORD_DETAIL_WORKDUTY>
    {
        /// <summary>
        /// 【通用基础数据】获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetailWorkduty/Entities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL_WORKDUTY>> Entities([FromBody] KeywordFilter filter)
        {
            // This action adds nothing to the filter and puts null first, leaving row selection to
            // WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】排序后获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetailWorkduty/OrderEntities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL_WORKDUTY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Ordering is left to WitOrderEntities; the inputs match Entities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetailWorkduty/Paged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL_WORKDUTY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging settings in pageFilter go straight to WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetailWorkduty/OrderPaged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL_WORKDUTY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same as Paged, except that the call goes to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 【通用基础数据】逻辑删除数据
        /// get:/api/HM/RiskRecordDetailWorkduty/Delete
        /// </summary>
        /// <param name="id">删除数据的KeyID</param>
        /// <returns>逻辑删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Bound from the GET request, the id is passed to WitRealDelete without any check
            // here.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 【通用基础数据】更新一条数据
        /// post:/api/HM/RiskRecordDetailWorkduty/Update
        /// </summary>
        /// <param name="entity">更新数据对象</param>
        /// <returns>更新结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<Boolean> Update([FromBody] T_HM_RISK_RECORD_DETAIL_WORKDUTY entity)
        {
            // The posted JSON becomes one entity and is forwarded whole; the boolean from
            // WitUpdate is the reply.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 【通用基础数据】更新一条或多条数据
        /// post:/api/HM/RiskRecordDetailWorkduty/BatchUpdate
        /// </summary>
        /// <param name="entity">更新或插入的数据对象</param>
        /// <returns>更新或插入结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<Boolean> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_DETAIL_WORKDUTY> entity)
        {
            // entity?.Data turns a null body into a null argument for WitBantchUpdate, so this
            // line does not throw.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 【通用基础数据】批量逻辑删除
        /// get:/api/HM/RiskRecordDetailWorkduty/BatchDelete
        /// </summary>
        /// <param name="ids">删除数据的KeyID字符串,以逗号分割:ID,ID</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Several keys arrive joined by commas in one query value, for example "k1,k2", and
            // any splitting is done by WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 【通用基础数据】获取一条记录
        /// post:/api/HM/RiskRecordDetailWorkduty/Get
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_DETAIL_WORKDUTY> Get([FromBody] KeywordFilter filter)
        {
            // Reads a single entity via WitEntity, using the same filter type as Entities.
            return WitEntity(null, filter);
        }
    }
}

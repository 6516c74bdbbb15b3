/*
 * Gives HTTP access to T_HM_RISK_RECORD_FILE rows under api/HM/RiskRecordFile. Each action binds
 * its input and returns the result of one inherited Wit call on AuthorizeApiController<T>. The
 * listing, paging, update and delete logic therefore lives in the base class. The controller keeps
 * no fields.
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
    /// This prefix plus each action route forms the URL, for example
    /// api/HM/RiskRecordFile/BatchDelete. The generic argument names the entity for all inherited
    /// calls.
    /// </summary>
    [Route("api/HM/RiskRecordFile")]
    public class RiskRecordFileController : AuthorizeApiController<T_HM_RISK_RECORD_FILE>
    {
        /// <summary>
        /// 【通用基础数据】获取所有记录,不分页
        /// post:/api/HM/RiskRecordFile/Entities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passing null first means only the filter shapes the result of WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】排序后获取所有记录,不分页
        /// post:/api/HM/RiskRecordFile/OrderEntities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical to Entities apart from delegating to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordFile/Paged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The result comes back as a PagedActionResult, built by WitPaged from pageFilter.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordFile/OrderPaged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging: null first, then pageFilter, passed to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 【通用基础数据】逻辑删除数据
        /// get:/api/HM/RiskRecordFile/Delete
        /// </summary>
        /// <param name="id">删除数据的KeyID</param>
        /// <returns>逻辑删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is read from the GET request, for example Delete?id=..., and given to
            // WitRealDelete unchanged.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 【通用基础数据】更新一条数据
        /// post:/api/HM/RiskRecordFile/Update
        /// </summary>
        /// <param name="entity">更新数据对象</param>
        /// <returns>更新结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<Boolean> Update([FromBody] T_HM_RISK_RECORD_FILE entity)
        {
            // WitUpdate gets the entity bound from the body and decides the boolean reply.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 【通用基础数据】更新一条或多条数据
        /// post:/api/HM/RiskRecordFile/BatchUpdate
        /// </summary>
        /// <param name="entity">更新或插入的数据对象</param>
        /// <returns>更新或插入结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<Boolean> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_FILE> entity)
        {
            // With a null body, the ?. operator yields null for WitBantchUpdate instead of
            // throwing here; only Data is taken from the model.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 【通用基础数据】批量逻辑删除
        /// get:/api/HM/RiskRecordFile/BatchDelete
        /// </summary>
        /// <param name="ids">删除数据的KeyID字符串,以逗号分割:ID,ID</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids, for example "f1,f2", reaches WitRealBatchDelete as one unsplit string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 【通用基础数据】获取一条记录
        /// post:/api/HM/RiskRecordFile/Get
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter as Entities, but WitEntity returns a single record.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Serves T_HM_RISK_RECORD_DETAIL rows over HTTP under api/HM/RiskRecordDetail. Each action is a
 * one-line pass-through to an inherited Wit method of AuthorizeApiController<T>, and that method
 * does the querying, paging, saving and deleting. The controller keeps no state, so its actions
 * need no call order.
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
    /// The class route prefixes each action route, so Entities answers at
    /// api/HM/RiskRecordDetail/Entities. The generic argument fixes the entity type for every
    /// inherited Wit call.
    /// </summary>
    [Route("api/HM/RiskRecordDetail")]
    public class RiskRecordDetailController : AuthorizeApiController<T_HM_RISK_RECORD_DETAIL>
    {
        /// <summary>
        /// 【通用基础数据】获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetail/Entities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes first and the filter passes through untouched, so the rows returned depend
            // only on the filter and WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】排序后获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetail/OrderEntities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities; only the call to WitOrderEntities differs.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetail/Paged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult, with the paging settings carried in pageFilter.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetail/OrderPaged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, again with null as the first argument.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 【通用基础数据】逻辑删除数据
        /// get:/api/HM/RiskRecordDetail/Delete
        /// </summary>
        /// <param name="id">删除数据的KeyID</param>
        /// <returns>逻辑删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the request, for example Delete?id=..., and reaches WitRealDelete
            // as is.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 【通用基础数据】更新一条数据
        /// post:/api/HM/RiskRecordDetail/Update
        /// </summary>
        /// <param name="entity">更新数据对象</param>
        /// <returns>更新结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<Boolean> Update([FromBody] T_HM_RISK_RECORD_DETAIL entity)
        {
            // The body is bound to one entity and passed whole to WitUpdate.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 【通用基础数据】更新一条或多条数据
        /// post:/api/HM/RiskRecordDetail/BatchUpdate
        /// </summary>
        /// <param name="entity">更新或插入的数据对象</param>
        /// <returns>更新或插入结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<Boolean> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_DETAIL> entity)
        {
            // The null-conditional sends null to WitBantchUpdate when the body is missing, instead
            // of throwing here; only Data is read from the model.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 【通用基础数据】批量逻辑删除
        /// get:/api/HM/RiskRecordDetail/BatchDelete
        /// </summary>
        /// <param name="ids">删除数据的KeyID字符串,以逗号分割:ID,ID</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // A string like "id1,id2" is passed unsplit, so WitRealBatchDelete does the parsing.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 【通用基础数据】获取一条记录
        /// post:/api/HM/RiskRecordDetail/Get
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter type as Entities, but WitEntity yields a single entity.
            return WitEntity(null, filter);
        }
    }
}

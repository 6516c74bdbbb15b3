/*
 * Provides list, paged, single-record, update and delete endpoints for
 * T_HM_RISK_RECORD_DETAIL_FACILITIES at api/HM/RiskRecordDetailFacilities. ASP.NET Core binds the
 * request bodies and query values, and each action passes them straight to the matching Wit method
 * of AuthorizeApiController<T>. That method does the work and builds the response. Nothing is
 * stored between calls.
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
    /// Each action route is joined to this prefix, giving for example
    /// api/HM/RiskRecordDetailFacilities/Update. The type argument selects the entity the base
    /// class handles.
    /// </summary>
    [Route("api/HM/RiskRecordDetailFacilities")]
    public class RiskRecordDetailFacilitiesController : AuthorizeApiController<T_HM_RISK_RECORD_DETAIL_FACILITIES>
    {
        /// <summary>
        /// 【通用基础数据】获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetailFacilities/Entities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL_FACILITIES>> Entities([FromBody] KeywordFilter filter)
        {
            // With null in the first slot, the keyword filter is the only input WitEntities gets
            // from this action.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】排序后获取所有记录,不分页
        /// post:/api/HM/RiskRecordDetailFacilities/OrderEntities
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_DETAIL_FACILITIES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetailFacilities/Paged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL_FACILITIES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // pageFilter carries the paging values, and WitPaged builds the PagedActionResult from
            // them.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 【通用基础数据】分页排序记录
        /// post:/api/HM/RiskRecordDetailFacilities/OrderPaged
        /// </summary>
        /// <param name="pageFilter">分页参数对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_DETAIL_FACILITIES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging through WitOrderPaged, with the same null first argument as the other
            // reads.
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 【通用基础数据】逻辑删除数据
        /// get:/api/HM/RiskRecordDetailFacilities/Delete
        /// </summary>
        /// <param name="id">删除数据的KeyID</param>
        /// <returns>逻辑删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete is reached with GET; the id from the request goes to WitRealDelete untouched,
            // and its boolean is returned.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 【通用基础数据】更新一条数据
        /// post:/api/HM/RiskRecordDetailFacilities/Update
        /// </summary>
        /// <param name="entity">更新数据对象</param>
        /// <returns>更新结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<Boolean> Update([FromBody] T_HM_RISK_RECORD_DETAIL_FACILITIES entity)
        {
            // One entity is read from the JSON body and passed to WitUpdate as is.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 【通用基础数据】更新一条或多条数据
        /// post:/api/HM/RiskRecordDetailFacilities/BatchUpdate
        /// </summary>
        /// <param name="entity">更新或插入的数据对象</param>
        /// <returns>更新或插入结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<Boolean> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_DETAIL_FACILITIES> entity)
        {
            // Because of the ?. operator, an empty body gives WitBantchUpdate null rather than
            // failing on this line; only Data is read from the model.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 【通用基础数据】批量逻辑删除
        /// get:/api/HM/RiskRecordDetailFacilities/BatchDelete
        /// </summary>
        /// <param name="ids">删除数据的KeyID字符串,以逗号分割:ID,ID</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-joined key list, for example "x,y", is not split here; WitRealBatchDelete
            // receives the raw string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 【通用基础数据】获取一条记录
        /// post:/api/HM/RiskRecordDetailFacilities/Get
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_DETAIL_FACILITIES> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_HM_RISK_RECORD_DETAIL_FACILITIES from WitEntity, for the same filter
            // shape that Entities uses.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Routes requests for T_CM_URGENT_EVENT_RISK_TYPE records at api/CM/UrgentEventRiskType to the
 * generic Wit helpers of AuthorizeApiController<T_CM_URGENT_EVENT_RISK_TYPE>, one helper per
 * action. Nothing is computed or stored here, so each endpoint's result is whatever its helper
 * returns, wrapped in JsonActionResult or PagedActionResult.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using NORNEZA.MS.Domain.Entities.CM;

namespace NORNEZA.SC.WebApi.Controllers.Api {


    [Route("api/CM/UrgentEventRiskType")]
    public class UrgentEventRiskTypeController : AuthorizeApiController<T_CM_URGENT_EVENT_RISK_TYPE> {

        /// <summary>
        /// Entities and Get share a KeywordFilter body; Entities returns a collection while Get
        /// returns a single entity.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_URGENT_EVENT_RISK_TYPE>> Entities([FromBody]KeywordFilter filter) {
            return WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_URGENT_EVENT_RISK_TYPE>> OrderEntities([FromBody]KeywordFilter filter) {
            return WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_URGENT_EVENT_RISK_TYPE> Paged([FromBody]KeywordPageFilter pageFilter) {
            return WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_URGENT_EVENT_RISK_TYPE> OrderPaged([FromBody]KeywordPageFilter pageFilter) {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Delete and BatchDelete are bound to GET, so their keys travel in the query string
        /// instead of a request body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_URGENT_EVENT_RISK_TYPE entity) {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_URGENT_EVENT_RISK_TYPE> entity) {
            // The null-conditional read of Data keeps an empty body from throwing here; null is
            // handed on to WitBantchUpdate.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_URGENT_EVENT_RISK_TYPE> Get([FromBody]KeywordFilter filter) {
            return WitEntity(filter: filter);
        }
    }
}

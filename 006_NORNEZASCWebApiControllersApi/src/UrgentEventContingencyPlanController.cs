/*
 * Provides the HTTP surface for T_CM_URGENT_EVENT_CONTINGENCY_PLAN, routed under
 * api/CM/UrgentEventContingencyPlan even though the class sits in the SC controllers namespace.
 * Every action is a pass-through to an inherited Wit method of
 * AuthorizeApiController<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>, and the controller holds no fields
 * of its own.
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


    /// <summary>
    /// The CM prefix here, not the namespace, decides the URL, so clients call paths such as
    /// api/CM/UrgentEventContingencyPlan/Get.
    /// </summary>
    [Route("api/CM/UrgentEventContingencyPlan")]
    public class UrgentEventContingencyPlanController : AuthorizeApiController<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>> Entities([FromBody]KeywordFilter filter) {
            return WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>> OrderEntities([FromBody]KeywordFilter filter) {
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// Paged and OrderPaged take a KeywordPageFilter, whereas Entities and OrderEntities take a
        /// plain KeywordFilter.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> Paged([FromBody]KeywordPageFilter pageFilter) {
            return WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> OrderPaged([FromBody]KeywordPageFilter pageFilter) {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_URGENT_EVENT_CONTINGENCY_PLAN entity) {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> entity) {
            // When the body is absent, entity?.Data evaluates to null, which is forwarded instead
            // of raising an exception here.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            // ids reaches WitRealBatchDelete exactly as it appeared in the query string.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> Get([FromBody]KeywordFilter filter) {
            return WitEntity(filter: filter);
        }
    }
}

/*
 * Exposes HTTP endpoints for T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES records. Every action
 * binds its request data and forwards it to the matching Wit method of the AuthorizeApiController
 * base, returning that result unchanged. Reads take a KeywordFilter or KeywordPageFilter from the
 * JSON body, updates take the entity or a BatchUpdateModel wrapper, and deletes take id strings
 * from the query. The controller keeps no state and does no filtering, paging or storage itself.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each action's own Route, this prefix gives paths such as POST
    /// api/HM/EvaluateResultHazardManagementMeasures/Paged.
    /// </summary>
    [Route("api/HM/EvaluateResultHazardManagementMeasures")]

    public class EvaluateResultHazardManagementMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities; the only difference is the call to
            // WitOrderEntities, so any ordering comes from the base method.
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Declared as GET, so id is bound from the query string (for example .../Delete?id=abc)
        /// and not from a body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES entity)
        {
            return base.WitUpdate(entity);
        }
              
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES> entity)
        {
            // The ?. means a missing or null body passes null to WitBantchUpdate instead of
            // throwing here, and only the wrapper's Data member is forwarded.
            return base.WitBantchUpdate(entity?.Data);
        }


        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }
    }
}

/*
 * Maps HTTP requests for T_CM_ABILITY_EVALUATE_USER onto inherited base-controller helpers, one
 * helper call per action, under the route prefix api/CM/AbilityEvaluateUser. The list,
 * ordered-list, paged, ordered-paged and single-record reads all take a filter body. Update and
 * BatchUpdate take entity bodies, and Delete and BatchDelete take query strings.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/CM/AbilityEvaluateUser")]
    public class AbilityEvaluateUserController : Utility.AuthorizeApiController<T_CM_ABILITY_EVALUATE_USER>
    {
        
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_EVALUATE_USER>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_EVALUATE_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in the helper it calls; the filter and the null first
            // argument are the same.
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_ABILITY_EVALUATE_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns PagedActionResult rather than JsonActionResult, so the response shape comes
            // from that paged result type.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_ABILITY_EVALUATE_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_ABILITY_EVALUATE_USER entity)
        {
            // The posted entity goes to the helper exactly as bound, with no checks in this
            // action.
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_ABILITY_EVALUATE_USER> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_ABILITY_EVALUATE_USER> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter as Entities but returns a single
            // T_CM_ABILITY_EVALUATE_USER instead of a sequence.
            return WitEntity(null, filter);
        }
    }
}

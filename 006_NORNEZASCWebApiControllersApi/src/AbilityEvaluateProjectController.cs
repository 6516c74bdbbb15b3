/*
 * Gives T_CM_ABILITY_EVALUATE_PROJECT its own set of HTTP actions under
 * api/CM/AbilityEvaluateProject. Each action is a single call into a Wit* helper inherited from
 * the generic base controller, with the entity type fixed by the type argument. Nothing is
 * computed or stored in this class, so the behaviour of every action rests on the base helpers.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/CM/AbilityEvaluateProject")]
    public class AbilityEvaluateProjectController : Utility.AuthorizeApiController<T_CM_ABILITY_EVALUATE_PROJECT>
    {
        
        /// <summary>
        /// [FromBody] makes the framework deserialize the KeywordFilter from the JSON request body,
        /// so this read takes its filter from a POST body rather than the URL.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_EVALUATE_PROJECT>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_EVALUATE_PROJECT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_ABILITY_EVALUATE_PROJECT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_ABILITY_EVALUATE_PROJECT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_CM_ABILITY_EVALUATE_PROJECT entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_ABILITY_EVALUATE_PROJECT> entity)
        {
            // Only the Data member of the batch model is forwarded, and a missing body becomes
            // null through the null-conditional.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is handed on unparsed, so how several ids are separated is decided by
            // the helper.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_ABILITY_EVALUATE_PROJECT> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

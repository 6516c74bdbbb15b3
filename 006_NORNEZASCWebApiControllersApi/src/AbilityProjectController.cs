/*
 * Publishes T_CM_ABILITY_PROJECT through nine actions under api/CM/AbilityProject, each of which
 * passes its request input straight to an inherited Wit* method of the generic base controller.
 * Seven are POSTs bound from the JSON body. Delete and BatchDelete are GETs whose string arguments
 * come from the query string.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/CM/AbilityProject")]
    public class AbilityProjectController : Utility.AuthorizeApiController<T_CM_ABILITY_PROJECT>
    {
        
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_PROJECT>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_PROJECT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_ABILITY_PROJECT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_ABILITY_PROJECT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The ordered paged read keeps the paged result type and the null first argument used
            // by Paged.
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Given the query-string binding, a missing id parameter arrives here as null and is
            // forwarded as such.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_ABILITY_PROJECT entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_ABILITY_PROJECT> entity)
        {
            // A body without Data, or no body at all, reaches the helper as null.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // BatchDelete takes all ids in one query parameter, as in BatchDelete?ids=..., and
            // passes them on as one string.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_ABILITY_PROJECT> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

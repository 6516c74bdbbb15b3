/*
 * Exposes the T_OP_VERSION table over HTTP under the api/OP/Version prefix, with each action
 * passing its bound request data to a matching Wit-prefixed helper inherited from
 * AuthorizeApiController<T_OP_VERSION> and returning that helper's result unchanged. Reads,
 * updates and the single-entity Get take JSON bodies bound with FromBody, while the two delete
 * actions are HTTP GETs that read id or ids from the query string. The controller holds no state
 * of its own, so filtering, paging, ordering and persistence all happen in the inherited helpers.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    [Route("api/OP/Version")]
    public class VersionController : AuthorizeApiController<T_OP_VERSION>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_VERSION>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_VERSION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OP_VERSION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OP_VERSION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_VERSION entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_VERSION> entity)
        {
            // The null-conditional access passes null to WitBantchUpdate when the body binds to
            // null, instead of throwing here.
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
        public JsonActionResult<T_OP_VERSION> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(filter: filter);
        }
    }
}

/*
 * Handles T_OP_TENANT_EXPIRATION records at api/OP/TenantExpiration. Read actions turn a posted
 * keyword or page filter into a list, ordered list, page or single record. Write actions take an
 * entity, a batch model, an id or an id string and return a bool result. Each action only binds
 * the request and calls the matching helper inherited from AuthorizeApiController.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// Prefixed to the action routes, this yields paths such as
    /// api/OP/TenantExpiration/BatchDelete.
    /// </summary>
    [Route("api/OP/TenantExpiration")]
    public class TenantExpirationController : AuthorizeApiController<T_OP_TENANT_EXPIRATION>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT_EXPIRATION>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the helper's first argument, leaving the posted filter as the only
            // input from the caller.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT_EXPIRATION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OP_TENANT_EXPIRATION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter arrives in the JSON body, so even this read uses POST rather than
            // GET.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OP_TENANT_EXPIRATION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete is GET-bound: the id is read from the query string, not the body.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_TENANT_EXPIRATION entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_TENANT_EXPIRATION> entity)
        {
            // ?. keeps a missing body from throwing here and forwards null to the base helper.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // BatchDelete takes all of its ids as a single string argument.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OP_TENANT_EXPIRATION> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record rather than a list, selected by the posted KeywordFilter.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Serves T_OP_TENANT_DB_CONN records under api/OP/TenantDbConn. Each action binds its input,
 * either a keyword filter, a page filter, an entity or an id string, and returns whatever the
 * matching inherited AuthorizeApiController helper produces. List, paged and single-record reads
 * pass null as the helper's first argument, and deletes and updates pass only the request value.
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
    /// Combined with the action routes, this gives paths such as api/OP/TenantDbConn/OrderEntities.
    /// </summary>
    [Route("api/OP/TenantDbConn")]
    public class TenantDbConnController : AuthorizeApiController<T_OP_TENANT_DB_CONN>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT_DB_CONN>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT_DB_CONN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This differs from Entities only in calling the ordered helper; the filter is passed
            // the same way.
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OP_TENANT_DB_CONN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter is used rather than KeywordFilter, and the result is a
            // PagedActionResult instead of a plain collection.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OP_TENANT_DB_CONN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_OP_TENANT_DB_CONN entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_TENANT_DB_CONN> entity)
        {
            // An empty POST body leaves entity null, and the ?. turns that into a null argument
            // rather than an exception.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed as one value; any splitting into separate ids is left to
            // the base helper.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OP_TENANT_DB_CONN> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

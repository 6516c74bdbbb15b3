/*
 * Publishes T_OP_TENANT_DOMAIN records through nine endpoints under api/OP/TenantDomain. Every
 * endpoint is a one-line pass-through to an inherited helper whose name matches the action:
 * Entities, OrderEntities, Paged, OrderPaged, Get, Update, BatchUpdate, Delete and BatchDelete.
 * Changing behaviour for one action therefore means changing the base helper, which affects every
 * controller that calls it.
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
    /// Routes here resolve as api/OP/TenantDomain plus the action segment, e.g.
    /// api/OP/TenantDomain/Get.
    /// </summary>
    [Route("api/OP/TenantDomain")]
    public class TenantDomainController : AuthorizeApiController<T_OP_TENANT_DOMAIN>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT_DOMAIN>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_TENANT_DOMAIN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OP_TENANT_DOMAIN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging and its ordered variant both read the page settings only from the posted
            // KeywordPageFilter.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OP_TENANT_DOMAIN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string, e.g. Delete?id=value, since this is a GET with
            // no body.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_TENANT_DOMAIN entity)
        {
            // The whole entity is read from the JSON body and handed on as is, with no field
            // checks in this controller.
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_TENANT_DOMAIN> entity)
        {
            // Only the Data part of BatchUpdateModel is forwarded, or null if the body was absent.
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
        public JsonActionResult<T_OP_TENANT_DOMAIN> Get([FromBody] KeywordFilter filter)
        {
            // Unlike Entities, this returns a single T_OP_TENANT_DOMAIN from the same kind of
            // filter.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Serves T_FM_BASE_INFO through the same nine-action pattern: each action binds a filter, an id
 * string or an entity from the request and returns whatever the matching Wit helper from
 * AuthorizeApiController<T_FM_BASE_INFO> produces. The controller holds no fields, so requests are
 * independent of each other.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// With the [controller] token the routes become api/FM/BaseInfo/Entities, api/FM/BaseInfo/Get
    /// and so on.
    /// </summary>
    [Route("api/FM/[controller]")]
    public class BaseInfoController : AuthorizeApiController<T_FM_BASE_INFO>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_BASE_INFO>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes in as the helper's first argument and the posted KeywordFilter as the
            // second; OrderEntities below differs only in calling WitOrderEntities.
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_BASE_INFO>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_BASE_INFO> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_BASE_INFO> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_FM_BASE_INFO entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_BASE_INFO> entity)
        {
            // If the posted body is null, entity?.Data evaluates to null and that null is what the
            // helper receives.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// ids arrives as one string from the query or route and is passed through without being
        /// split here.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_BASE_INFO> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

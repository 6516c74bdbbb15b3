/*
 * Exposes T_FM_BASE_ENERGY records over HTTP through nine thin actions, each forwarding its bound
 * request data to a Wit helper inherited from AuthorizeApiController<T_FM_BASE_ENERGY> and
 * returning that helper's result unchanged. Nothing is stored in the controller, so the actions
 * share no state and need no call order.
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
    /// ASP.NET Core replaces [controller] with the class name minus its Controller suffix, so every
    /// action resolves under api/FM/BaseEnergy, for example api/FM/BaseEnergy/Paged.
    /// </summary>
    [Route("api/FM/[controller]")]
    public class BaseEnergyController : AuthorizeApiController<T_FM_BASE_ENERGY>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_BASE_ENERGY>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_BASE_ENERGY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_BASE_ENERGY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_BASE_ENERGY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// As a GET action, id binds from the route or query string rather than from the body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_BASE_ENERGY entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_BASE_ENERGY> entity)
        {
            // The null-conditional operator hands null to WitBantchUpdate when no body arrives,
            // instead of throwing a NullReferenceException here.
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
        public JsonActionResult<T_FM_BASE_ENERGY> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

/*
 * Serves T_OG_AGENCY_USER records over HTTP under api/OG/AgencyUser. Each action hands its bound
 * input unchanged to a Wit* method inherited from AuthorizeApiController and returns whatever that
 * method gives back. The class adds no fields of its own, so its actions can be called in any
 * order.
 */
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes are appended to this prefix, so Entities answers POST
    /// api/OG/AgencyUser/Entities.
    /// </summary>
    [Route("api/OG/AgencyUser")]
    public class AgencyUserController : AuthorizeApiController<T_OG_AGENCY_USER>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_AGENCY_USER>> Entities([FromBody] KeywordFilter filter)
            => WitEntities(null, filter);

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_AGENCY_USER>> OrderEntities([FromBody] KeywordFilter filter)
            => WitOrderEntities(null, filter);

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OG_AGENCY_USER> Paged([FromBody] KeywordPageFilter pageFilter)
            => WitPaged(null, pageFilter);

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OG_AGENCY_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
            => WitOrderPaged(null, pageFilter);

        /// <summary>
        /// Without [FromBody], id is bound from the query string, as in GET
        /// api/OG/AgencyUser/Delete?id=value.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
             => WitRealDelete(id);

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_AGENCY_USER entity)
            => WitUpdate(entity);

        /// <summary>
        /// Only the Data member of the body reaches the base method. A missing body passes null
        /// there instead of throwing here.
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_AGENCY_USER> entity)
            => WitBantchUpdate(entity?.Data);

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
             => WitRealBatchDelete(ids);

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OG_AGENCY_USER> Get([FromBody] KeywordFilter filter)
            => WitEntity(null, filter);
    }
}

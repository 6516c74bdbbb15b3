/*
 * Serves T_OG_RELATED_AGREEMENT records under api/OG/RelatedAgreement. Every action is a one-line
 * delegation to an inherited Wit* method of AuthorizeApiController, passing the request's filter,
 * id, ids or entity through as received. The class declares no fields, so nothing is shared
 * between calls.
 */
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/OG/RelatedAgreement")]
    public class RelatedAgreementController : AuthorizeApiController<T_OG_RELATED_AGREEMENT>
    {
        /// <summary>
        /// Each list and paged read passes null as the first argument of its base call and forwards
        /// the client's filter untouched.
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_AGREEMENT>> Entities([FromBody] KeywordFilter filter)
            => WitEntities(null, filter);

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_AGREEMENT>> OrderEntities([FromBody] KeywordFilter filter)
            => WitOrderEntities(null, filter);

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OG_RELATED_AGREEMENT> Paged([FromBody] KeywordPageFilter pageFilter)
            => WitPaged(null, pageFilter);

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_AGREEMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
            => WitOrderPaged(null, pageFilter);

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
             => WitRealDelete(id);

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_AGREEMENT entity)
            => WitUpdate(entity);

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_AGREEMENT> entity)
            => WitBantchUpdate(entity?.Data);

        /// <summary>
        /// ids comes from the query string of a GET request and is handed to WitRealBatchDelete as
        /// one string, which is not parsed or checked here.
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
             => WitRealBatchDelete(ids);

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OG_RELATED_AGREEMENT> Get([FromBody] KeywordFilter filter)
            => WitEntity(null, filter);
    }
}

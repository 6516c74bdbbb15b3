/*
 * Serves T_OG_RELATED_QUALIFICATION records under api/OG/RelatedQualification. Reads bind a
 * keyword filter from the body, while deletes bind id strings from the query. Every action hands
 * its input unchanged to an inherited Wit* method and returns that method's result. The class
 * keeps no state.
 */
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Route example: POST api/OG/RelatedQualification/OrderEntities reaches the OrderEntities
    /// action below.
    /// </summary>
    [Route("api/OG/RelatedQualification")]
    public class RelatedQualificationController : AuthorizeApiController<T_OG_RELATED_QUALIFICATION>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_QUALIFICATION>> Entities([FromBody] KeywordFilter filter)
            => WitEntities(null, filter);

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_QUALIFICATION>> OrderEntities([FromBody] KeywordFilter filter)
            => WitOrderEntities(null, filter);

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OG_RELATED_QUALIFICATION> Paged([FromBody] KeywordPageFilter pageFilter)
            => WitPaged(null, pageFilter);

        /// <summary>
        /// OrderPaged accepts the same KeywordPageFilter as Paged and differs only in calling
        /// WitOrderPaged instead of WitPaged.
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_QUALIFICATION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
            => WitOrderPaged(null, pageFilter);

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
             => WitRealDelete(id);

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_QUALIFICATION entity)
            => WitUpdate(entity);

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_QUALIFICATION> entity)
            => WitBantchUpdate(entity?.Data);

        /// <summary>
        /// ids is read from the GET query string and passed on as received.
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
             => WitRealBatchDelete(ids);

        /// <summary>
        /// Get passes null and the body's filter to WitEntity and returns its single-entity result.
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OG_RELATED_QUALIFICATION> Get([FromBody] KeywordFilter filter)
            => WitEntity(null, filter);
    }
}

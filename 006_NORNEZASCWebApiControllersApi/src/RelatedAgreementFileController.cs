/*
 * Serves T_OG_RELATED_AGREEMENT_FILE records under api/OG/RelatedAgreementFile. Reads take a
 * KeywordFilter or KeywordPageFilter from the JSON body. Writes take an entity or a
 * BatchUpdateModel, and deletes take id strings from the query. All of them delegate straight to
 * inherited Wit* methods, and the class adds no state.
 */
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/OG/RelatedAgreementFile")]
    public class RelatedAgreementFileController : AuthorizeApiController<T_OG_RELATED_AGREEMENT_FILE>
    {
        /// <summary>
        /// The class prefix and this route combine into POST api/OG/RelatedAgreementFile/Entities.
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_AGREEMENT_FILE>> Entities([FromBody] KeywordFilter filter)
            => WitEntities(null, filter);

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_AGREEMENT_FILE>> OrderEntities([FromBody] KeywordFilter filter)
            => WitOrderEntities(null, filter);

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OG_RELATED_AGREEMENT_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
            => WitPaged(null, pageFilter);

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_AGREEMENT_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
            => WitOrderPaged(null, pageFilter);

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
             => WitRealDelete(id);

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_AGREEMENT_FILE entity)
            => WitUpdate(entity);

        /// <summary>
        /// The null-conditional means an absent body gives WitBantchUpdate a null list instead of a
        /// NullReferenceException in this method.
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_AGREEMENT_FILE> entity)
            => WitBantchUpdate(entity?.Data);

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
             => WitRealBatchDelete(ids);

        /// <summary>
        /// Get returns a single entity but uses POST, so the KeywordFilter can travel in the
        /// request body.
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OG_RELATED_AGREEMENT_FILE> Get([FromBody] KeywordFilter filter)
            => WitEntity(null, filter);
    }
}

/*
 * Serves T_OG_RELATED records under api/OG/Related. Each action forwards its bound argument to the
 * matching inherited Wit* method of AuthorizeApiController, with no logic of its own. No fields
 * are declared, so calls do not depend on one another.
 */
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Paged, for example, resolves to POST api/OG/Related/Paged.
    /// </summary>
    [Route("api/OG/Related")]
    public class RelatedController : AuthorizeApiController<T_OG_RELATED>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED>> Entities([FromBody] KeywordFilter filter)
            => WitEntities(null, filter);

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED>> OrderEntities([FromBody] KeywordFilter filter)
            => WitOrderEntities(null, filter);

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OG_RELATED> Paged([FromBody] KeywordPageFilter pageFilter)
            => WitPaged(null, pageFilter);

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED> OrderPaged([FromBody] KeywordPageFilter pageFilter)
            => WitOrderPaged(null, pageFilter);

        /// <summary>
        /// A GET with id in the query string, such as api/OG/Related/Delete?id=value, is forwarded
        /// straight to WitRealDelete.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
             => WitRealDelete(id);

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED entity)
            => WitUpdate(entity);

        /// <summary>
        /// Just the Data member of the posted model is forwarded. A null body yields null rather
        /// than an exception here.
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED> entity)
            => WitBantchUpdate(entity?.Data);

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
             => WitRealBatchDelete(ids);

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OG_RELATED> Get([FromBody] KeywordFilter filter)
            => WitEntity(null, filter);
    }
}

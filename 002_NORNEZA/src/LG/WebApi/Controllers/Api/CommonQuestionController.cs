/*
 * Provides the api/OP/CommonQuestion endpoints for T_OP_COMMON_QUESTION records by delegating each
 * action to a matching AuthorizeApiController helper. Read actions are POSTs carrying a
 * KeywordFilter or KeywordPageFilter in the body, while Delete and BatchDelete are GETs carrying
 * identifiers in the query string. The controller keeps nothing between calls.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// 常见问题 API
    /// </summary> 
    [Route("api/OP/CommonQuestion")]
    public class CommonQuestionController : AuthorizeApiController<T_OP_COMMON_QUESTION>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_COMMON_QUESTION>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the first helper argument for every read action in this
            // controller, and only the body filter varies per request.
            return WitEntities(null, filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_COMMON_QUESTION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_COMMON_QUESTION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OP_COMMON_QUESTION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query string, e.g. GET api/OP/CommonQuestion/Delete?id=5, because
            // the route template has no placeholder.
            return WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_COMMON_QUESTION entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_COMMON_QUESTION> entity)
        {
            // Only the Data member of the batch model is forwarded, and a null model yields null
            // instead of an exception at this line.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_COMMON_QUESTION> Get([FromBody] KeywordFilter filter)
        {
            // Get uses the same KeywordFilter as Entities but returns a single
            // T_OP_COMMON_QUESTION result.
            return WitEntity(null, filter);
        }
    }
}

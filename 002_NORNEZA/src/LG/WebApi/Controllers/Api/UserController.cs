/*
 * Provides the T_OP_USER endpoints under api/OP/User, using the same nine actions as the other OP
 * controllers. Each action binds one request value and delegates straight to an inherited
 * AuthorizeApiController helper, with no checks or mapping in between.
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
    /// This class-level route is combined with each action route, e.g. api/OP/User/Entities.
    /// </summary>
    [Route("api/OP/User")]
    public class UserController : AuthorizeApiController<T_OP_USER>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // The helper receives null plus the body filter, the same call shape as in Get and the
            // paged actions.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OP_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OP_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered counterpart of Paged and takes the identical KeywordPageFilter
            // input.
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is a plain string parameter on a GET, so it comes from the query string.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_USER entity)
        {
            // The posted user entity goes to WitUpdate as is, with no mapping in this controller.
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_USER> entity)
        {
            // When the body is missing, entity is null and ?. forwards null instead of throwing.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The caller's ids string reaches WitRealBatchDelete untouched.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OP_USER> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

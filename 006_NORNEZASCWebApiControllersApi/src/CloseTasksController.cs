/*
 * Exposes T_BI_CLOSE_TASKS records through list, paged, get, update and delete endpoints under
 * api/BI/CloseTasks. Each endpoint only binds its input and calls the matching inherited Wit*
 * helper, so behaviour changes belong in the base class. No fields are held and no call order is
 * needed.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using System.Linq.Expressions;
using AutoMapper;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/BI/CloseTasks")]
    public class CloseTasksController : AuthorizeApiController<T_BI_CLOSE_TASKS>
    {

        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_CLOSE_TASKS>> Entities([FromBody]KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_CLOSE_TASKS>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_CLOSE_TASKS> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // The paged result type comes from the helper. This action does not inspect or adjust
            // the page filter.
            return this.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_CLOSE_TASKS> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Mapped to HTTP GET, so the id is read from the query string, for example
            // Delete?id=7.
            return this.WitRealDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_CLOSE_TASKS entity)
        {
            return this.WitUpdate(entity);
        }
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_BI_CLOSE_TASKS> entity)
        {
            // Unwraps BatchUpdateModel to its Data list before calling the helper. A missing body
            // yields null, not an exception, at this point.
            return this.WitBantchUpdate(entity?.Data);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_CLOSE_TASKS> Get([FromBody]KeywordFilter filter)
        {
            // The first helper argument is null here, as in every other filtered call in this
            // class.
            return this.WitEntity(null, filter);
        }
    }
}

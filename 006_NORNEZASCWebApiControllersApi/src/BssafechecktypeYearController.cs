/*
 * Maps the api/BI/BssafechecktypeYear routes onto the generic AuthorizeApiController for
 * T_BI_BSSAFECHECKTYPE_YEAR. Every action is a one-line pass-through to a Wit* helper, with the
 * filter, id, ids or entity bound by ASP.NET Core from the body or query string. Nothing is kept
 * between requests in this class.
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
    [Route("api/BI/BssafechecktypeYear")]
    public class BssafechecktypeYearController : AuthorizeApiController<T_BI_BSSAFECHECKTYPE_YEAR>
    {

        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_BSSAFECHECKTYPE_YEAR>> Entities([FromBody]KeywordFilter filter)
        {
            // Entities and OrderEntities take the same KeywordFilter and differ only in the helper
            // they call.
            return this.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_BSSAFECHECKTYPE_YEAR>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_BSSAFECHECKTYPE_YEAR> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_BSSAFECHECKTYPE_YEAR> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id binds from the query string because the action has no [FromBody] or route
            // parameter.
            return this.WitRealDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_BSSAFECHECKTYPE_YEAR entity)
        {
            return this.WitUpdate(entity);
        }
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_BI_BSSAFECHECKTYPE_YEAR> entity)
        {
            // Only the Data member of the batch model is passed on, and a null body gives null via
            // the null-conditional.
            return this.WitBantchUpdate(entity?.Data);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All keys arrive as one string named ids, and how they are separated is left to the
            // helper.
            return this.WitRealBatchDelete(ids);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_BSSAFECHECKTYPE_YEAR> Get([FromBody]KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }
    }
}

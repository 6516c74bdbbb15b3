/*
 * Serves T_BI_BSSAFECHECK_YEAR records under api/BI/BssafecheckYear by forwarding each action to
 * an inherited Wit* helper of AuthorizeApiController. The controller adds no logic or state, so
 * any difference in filtering, paging or persistence comes from the base class and the entity
 * type. Reads and updates arrive as POST bodies, and deletes arrive as GET query parameters.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using AutoMapper;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;


namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/BI/BssafecheckYear")]
    public class BssafecheckYearController : AuthorizeApiController<T_BI_BSSAFECHECK_YEAR>
    {

        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_BSSAFECHECK_YEAR>> Entities([FromBody]KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_BSSAFECHECK_YEAR>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_BSSAFECHECK_YEAR> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the paging input. This action and OrderPaged differ only
            // in which helper they call.
            return this.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_BSSAFECHECK_YEAR> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Takes a single key from the query string. Use BatchDelete for several keys.
            return this.WitRealDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_BSSAFECHECK_YEAR entity)
        {
            return this.WitUpdate(entity);
        }
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_BI_BSSAFECHECK_YEAR> entity)
        {
            // If the posted body is absent, entity is null and null is handed on rather than an
            // exception being raised here.
            return this.WitBantchUpdate(entity?.Data);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_BSSAFECHECK_YEAR> Get([FromBody]KeywordFilter filter)
        {
            // Returns a single entity chosen by the posted filter, and passes null as the first
            // argument like the list actions.
            return this.WitEntity(null, filter);
        }
    }
}

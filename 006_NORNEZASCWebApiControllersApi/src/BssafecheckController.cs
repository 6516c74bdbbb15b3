/*
 * Serves T_BI_BSSAFECHECK records over HTTP, and each action passes its bound input to an
 * inherited Wit* helper of AuthorizeApiController and returns that helper's result unchanged.
 * Reads take a filter from the JSON body by POST, deletes take ids from the query string by GET,
 * and the controller keeps no fields of its own.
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
    /// <summary>
    /// Action routes below add to this prefix, so Paged answers POST api/BI/Bssafecheck/Paged.
    /// </summary>
    [Route("api/BI/Bssafecheck")]
    public class BssafecheckController : AuthorizeApiController<T_BI_BSSAFECHECK>
    {

        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_BSSAFECHECK>> Entities([FromBody]KeywordFilter filter)
        {
            // Every read action here passes null as the first argument, so the body filter is the
            // only input handed on.
            return this.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_BSSAFECHECK>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_BSSAFECHECK> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_BSSAFECHECK> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no binding attribute, id is read from the query string, so GET
            // api/BI/Bssafecheck/Delete?id=5 binds "5", and a missing id binds null.
            return this.WitRealDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_BSSAFECHECK entity)
        {
            return this.WitUpdate(entity);
        }
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_BI_BSSAFECHECK> entity)
        {
            // The null-conditional stops a missing body from throwing here, and the helper
            // receives null instead.
            return this.WitBantchUpdate(entity?.Data);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_BSSAFECHECK> Get([FromBody]KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }
    }
}

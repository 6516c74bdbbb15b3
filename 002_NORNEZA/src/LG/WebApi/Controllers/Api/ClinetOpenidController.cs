/*
 * Exposes T_OP_CLINET_OPENID records at api/OP/ClinetOpenid through thin actions that forward
 * request data to the helpers inherited from AuthorizeApiController. Query actions read a filter
 * from the JSON body. Delete actions read identifiers from the query string. Update actions read
 * entities from the body. None of the actions inspects or changes what it receives.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// 客户与openid关联 API
    /// </summary> 
    [Route("api/OP/ClinetOpenid")]
    public class ClinetOpenidController : AuthorizeApiController<T_OP_CLINET_OPENID>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_CLINET_OPENID>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_CLINET_OPENID>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_CLINET_OPENID> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged use the same KeywordPageFilter body and differ only in the
            // helper they call, WitPaged or WitOrderPaged.
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OP_CLINET_OPENID> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this is an HttpGet with no route parameter, the caller supplies id as a
            // query-string value, e.g. ?id=7.
            return WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_CLINET_OPENID entity)
        {
            // The whole entity bound from the body goes straight to WitUpdate, and this action
            // runs no validation of its own.
            return WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_CLINET_OPENID> entity)
        {
            // If the body is absent, entity is null and null is forwarded rather than
            // dereferenced.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_CLINET_OPENID> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

/*
 * Routes requests under api/OP/Client to the generic helpers of AuthorizeApiController for
 * T_OP_CLIENT records. It covers list, ordered list, paging, single fetch, update, batch update,
 * delete and batch delete. Every method is a one-line pass-through, so the results, error handling
 * and authorization all come from the base class rather than from this file.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// 客户端信息 API
    /// </summary> 
    [Route("api/OP/Client")]
    public class ClientController : AuthorizeApiController<T_OP_CLIENT>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_CLIENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Entities and OrderEntities accept the same KeywordFilter body and differ only in
            // which base helper they call.
            return WitEntities(null, filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_CLIENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_CLIENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging actions take a KeywordPageFilter and return a PagedActionResult rather
            // than a JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OP_CLIENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_CLIENT entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_CLIENT> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive together in one query-string value, and the parsing of that value is
            // left to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_CLIENT> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

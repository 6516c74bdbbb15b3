/*
 * Maps the api/OP/FileFirmware routes onto inherited AuthorizeApiController helpers for
 * T_OP_FILE_FIRMWARE records. Each action is a single forwarding call, so filtering, ordering,
 * paging and persistence are all decided by the base class. The request data passes through
 * untouched: filters and entities come from the body, and ids come from the query string.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// 固件文件 API
    /// </summary> 
    [Route("api/OP/FileFirmware")]
    public class FileFirmwareController : AuthorizeApiController<T_OP_FILE_FIRMWARE>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_FILE_FIRMWARE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_FILE_FIRMWARE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The ordered variant takes the same KeywordFilter body as Entities and differs only
            // by calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_FILE_FIRMWARE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OP_FILE_FIRMWARE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With HttpGet and no id segment in the route, id is bound from the query string, e.g.
            // ?id=3.
            return WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_FILE_FIRMWARE entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_FILE_FIRMWARE> entity)
        {
            // The null-conditional passes null to the helper when the request body is missing.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one query-string value holding every identifier to remove, and
            // WitRealBatchDelete does the splitting.
            return WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_FILE_FIRMWARE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_OP_FILE_FIRMWARE selected by the body filter, again with null as the
            // first helper argument.
            return WitEntity(null, filter);
        }
    }
}

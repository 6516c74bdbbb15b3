/*
 * Routes requests under api/OP/VersionMenu to the generic list, paged, get, update and delete
 * helpers of AuthorizeApiController<T_OP_VERSION_MENU>, one helper per action, with no logic of
 * its own in between. Paths join the class prefix and the action route, so listing is POST
 * api/OP/VersionMenu/Entities with a KeywordFilter body. Delete and BatchDelete are GETs taking
 * query-string values, while every other action binds its argument from the JSON body.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    [Route("api/OP/VersionMenu")]
    public class VersionMenuController : AuthorizeApiController<T_OP_VERSION_MENU>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_VERSION_MENU>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_VERSION_MENU>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OP_VERSION_MENU> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OP_VERSION_MENU> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_VERSION_MENU entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_VERSION_MENU> entity)
        {
            // When the posted wrapper is null, entity?.Data yields null, so the null case is left
            // to WitBantchUpdate.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All keys arrive as the single ids query-string value, and any splitting of it
            // happens inside WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OP_VERSION_MENU> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(filter: filter);
        }
    }
}

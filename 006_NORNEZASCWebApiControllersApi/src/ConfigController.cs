/*
 * Serves HTTP endpoints for T_CM_CONFIG records under the api/CM/Config prefix through nine
 * actions. Each action is a single call into a generic helper inherited from
 * AuthorizeApiController<T_CM_CONFIG>. The query actions and Get take a KeywordFilter or
 * KeywordPageFilter from the JSON request body, the updates take entities from the body, and the
 * deletes take ids from the query string. The controller keeps no state of its own and only
 * chooses which inherited helper to call.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes are appended to this prefix, so Entities answers POST api/CM/Config/Entities
    /// and Delete answers GET api/CM/Config/Delete.
    /// </summary>
    [Route("api/CM/Config")]
    public class ConfigController : AuthorizeApiController<T_CM_CONFIG>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null here and in the other query actions, so the body filter
            // is the only input handed to the helper.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_CONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_CONFIG entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_CONFIG> entity)
        {
            // The null-conditional passes null to the helper when no body was bound, instead of
            // throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }


        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


    }
}

/*
 * Serves HTTP endpoints for T_FO_JOB_EVENT_MEASURE records. Each action hands its request straight
 * to one Wit-prefixed method inherited from AuthorizeApiController and returns that method's
 * result unchanged. The query, paging, update and single-lookup actions are POSTs that read their
 * argument from the JSON body. The two delete actions are GETs that take plain strings. The class
 * has no fields, so its actions can be called in any order.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// The class route and each action route are joined, so Entities answers POST
    /// api/FO/JobEventMeasure/Entities.
    /// </summary>
    [Route("api/FO/JobEventMeasure")]
    public class JobEventMeasureController : AuthorizeApiController<T_FO_JOB_EVENT_MEASURE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes in as the first argument and the body filter is passed as is; the actual
            // query is built in the base method.
            return base.WitEntities(null, filter);
        }


        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_JOB_EVENT_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_JOB_EVENT_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }



        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id has no binding attribute, so it comes from route values, form or query string
            // rather than the body; for example, Delete?id=42 passes the string "42".
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_EVENT_MEASURE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel< T_FO_JOB_EVENT_MEASURE> entity)
        {
            // The null-conditional read means a missing body sends null Data to the base method
            // instead of throwing here.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_JOB_EVENT_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }

    }
}

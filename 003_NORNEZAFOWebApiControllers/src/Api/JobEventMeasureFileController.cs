/*
 * Exposes endpoints under api/FO/JobEventMeasureFile for T_FO_JOB_EVENT_MEASURE_FILE records.
 * Every action is a single forward to an inherited Wit-prefixed method of AuthorizeApiController.
 * Read, paging, update and lookup actions are POSTs whose argument is deserialized from JSON.
 * Delete and BatchDelete are GETs with string parameters. Nothing is stored on the controller
 * between calls.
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
    [Route("api/FO/JobEventMeasureFile")]
    public class JobEventMeasureFileController : AuthorizeApiController<T_FO_JOB_EVENT_MEASURE_FILE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_MEASURE_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }


        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_MEASURE_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities and differs only in calling
            // WitOrderEntities instead of WitEntities.
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_JOB_EVENT_MEASURE_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // As in every filter-taking action of this class, the first base argument is null and
            // only the page filter from the body is supplied.
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_JOB_EVENT_MEASURE_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }



        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_EVENT_MEASURE_FILE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel< T_FO_JOB_EVENT_MEASURE_FILE> entity)
        {
            // When the body is absent, entity is null and Data resolves to null, and that null is
            // what WitBantchUpdate receives.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive in one string; any splitting into separate keys is left to
            // WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_JOB_EVENT_MEASURE_FILE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }

    }
}

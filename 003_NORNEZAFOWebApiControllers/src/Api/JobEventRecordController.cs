/*
 * Gives T_FO_JOB_EVENT_RECORD entities a set of HTTP actions under api/FO/JobEventRecord. Each
 * action delegates in one line to a matching Wit-prefixed method on the AuthorizeApiController
 * base. Listing, ordered listing, paging, update and lookup accept JSON bodies over POST. Deletion
 * uses GET with string parameters. With no fields of its own, the controller keeps no state across
 * requests.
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
    [Route("api/FO/JobEventRecord")]
    public class JobEventRecordController : AuthorizeApiController<T_FO_JOB_EVENT_RECORD>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // Null fills the first base parameter here, as it does in OrderEntities, Paged,
            // OrderPaged and Get.
            return base.WitEntities(null, filter);
        }


        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_JOB_EVENT_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_JOB_EVENT_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical in signature to Paged; the only difference is the base method called.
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
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_EVENT_RECORD entity)
        {
            // Returns a JsonActionResult of bool, reporting the outcome that WitUpdate gives back
            // for the posted record.
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel< T_FO_JOB_EVENT_RECORD> entity)
        {
            // Only the Data of the batch model is forwarded, and a null body yields null rather
            // than an exception here.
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
        public JsonActionResult<T_FO_JOB_EVENT_RECORD> Get([FromBody] KeywordFilter filter)
        {
            // Although it returns a single record, this action takes a KeywordFilter in the body
            // rather than an id.
            return base.WitEntity(null, filter);
        }

    }
}

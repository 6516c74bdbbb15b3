/*
 * Routes requests under api/FO/JobEventPerson for T_FO_JOB_EVENT_PERSON entities through to
 * generic handlers inherited from AuthorizeApiController. Each action body is one call, and the
 * action returns whatever that call produces. POST actions bind a filter, page filter or entity
 * from the request body. The GET deletes bind string keys from outside the body.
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
    /// Each action path is this prefix plus its own route, for example POST
    /// api/FO/JobEventPerson/OrderPaged.
    /// </summary>
    [Route("api/FO/JobEventPerson")]
    public class JobEventPersonController : AuthorizeApiController<T_FO_JOB_EVENT_PERSON>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_PERSON>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }


        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_JOB_EVENT_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged take a KeywordPageFilter rather than a KeywordFilter and return
            // a PagedActionResult instead of a JsonActionResult.
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_JOB_EVENT_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }



        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // A GET such as Delete?id=7 binds "7" to id; the removal itself happens in
            // WitRealDelete.
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_EVENT_PERSON entity)
        {
            // The whole T_FO_JOB_EVENT_PERSON is deserialized from the JSON body and handed to
            // WitUpdate without changes.
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel< T_FO_JOB_EVENT_PERSON> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The single ids string is forwarded unparsed.
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_JOB_EVENT_PERSON> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }

    }
}

/*
 * Exposes T_CM_COVERAGE_INFLUENCE records at api/CM/CoverageInfluence through nine actions, each
 * delegating in one line to a generic helper of AuthorizeApiController<T_CM_COVERAGE_INFLUENCE>.
 * List, page and single-record lookups read a filter from the JSON body. Updates read entities
 * from the body, while both deletes read identifiers from the query string. Nothing is stored in
 * the controller between requests.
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
    /// Combined with each action route, this gives addresses such as GET
    /// api/CM/CoverageInfluence/BatchDelete.
    /// </summary>
    [Route("api/CM/CoverageInfluence")]
    public class CoverageInfluenceController : AuthorizeApiController<T_CM_COVERAGE_INFLUENCE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_COVERAGE_INFLUENCE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_COVERAGE_INFLUENCE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_COVERAGE_INFLUENCE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged return PagedActionResult rather than JsonActionResult, and they
            // differ from each other only in the helper they call, as Entities and OrderEntities
            // do.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_COVERAGE_INFLUENCE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_CM_COVERAGE_INFLUENCE entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_COVERAGE_INFLUENCE> entity)
        {
            // Only the Data member of the posted wrapper reaches the helper, and it reaches it as
            // null when the body is missing.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids come in as one query-string value, and splitting them into keys is left to
            // the helper.
            return WitRealBatchDelete(ids);
        }


        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_COVERAGE_INFLUENCE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


    }
}

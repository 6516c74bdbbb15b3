/*
 * Provides HTTP access to T_CM_DRILL_ESTIMATE records at api/CM/DrillEstimate with nine actions.
 * Each action forwards its bound input to an inherited AuthorizeApiController<T_CM_DRILL_ESTIMATE>
 * helper. Filters and entities come from the JSON body, and delete ids come from the query string.
 * The controller adds no logic or shared state of its own.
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
    /// Action routes extend this prefix, so Get answers POST api/CM/DrillEstimate/Get.
    /// </summary>
    [Route("api/CM/DrillEstimate")]
    public class DrillEstimateController : AuthorizeApiController<T_CM_DRILL_ESTIMATE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_ESTIMATE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_ESTIMATE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_ESTIMATE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_ESTIMATE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_ESTIMATE entity)
        {
            // The posted entity is forwarded whole, and the controller neither reads nor validates
            // any of its fields.
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_DRILL_ESTIMATE> entity)
        {
            // When the body is absent, entity?.Data yields null, so the helper must handle a null
            // batch instead of this method throwing.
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
        public JsonActionResult<T_CM_DRILL_ESTIMATE> Get([FromBody] KeywordFilter filter)
        {
            // Get takes the same KeywordFilter body as Entities but returns a single
            // T_CM_DRILL_ESTIMATE through WitEntity instead of a collection.
            return WitEntity(null, filter);
        }


    }
}

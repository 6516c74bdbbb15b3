/*
 * Handles T_CM_DRILL_ESTIMATE_ITEM_TYPE records at api/CM/DrillEstimateItemType. Each of its nine
 * actions is one call to a generic helper of
 * AuthorizeApiController<T_CM_DRILL_ESTIMATE_ITEM_TYPE>. Read actions take a keyword or paged
 * filter from the request body, update actions take entities from the body, and delete actions
 * take ids from the query string. The controller keeps no state, so the actions can be called in
 * any order.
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
    /// For example, OrderEntities is reached at POST api/CM/DrillEstimateItemType/OrderEntities.
    /// </summary>
    [Route("api/CM/DrillEstimateItemType")]
    public class DrillEstimateItemTypeController : AuthorizeApiController<T_CM_DRILL_ESTIMATE_ITEM_TYPE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_ESTIMATE_ITEM_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passing null as the first argument leaves the posted filter as the only selection
            // given to the helper.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_ESTIMATE_ITEM_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_ESTIMATE_ITEM_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_ESTIMATE_ITEM_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is bound from the query string, such as Delete?id=7, because the action uses
            // GET without [FromBody].
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_DRILL_ESTIMATE_ITEM_TYPE entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_DRILL_ESTIMATE_ITEM_TYPE> entity)
        {
            // A missing body leaves entity null, so null rather than an exception is handed to the
            // helper.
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
        public JsonActionResult<T_CM_DRILL_ESTIMATE_ITEM_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // Get returns one record through WitEntity, using the same body filter that Entities
            // takes for a list.
            return WitEntity(null, filter);
        }


    }
}

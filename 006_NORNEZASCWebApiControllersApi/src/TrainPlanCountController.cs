/*
 * Exposes T_BI_TRAIN_PLAN_COUNT records, from the BI entity namespace rather than CM, under
 * api/BI/TrainPlanCount. Each action is a thin wrapper over an inherited helper of the generic
 * base controller. The helpers receive the bound filter, entity, batch data or id string, and
 * their result is returned unchanged.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Changing this attribute moves every endpoint below, since each action route is appended to
    /// it.
    /// </summary>
    [Route("api/BI/TrainPlanCount")]
    public class TrainPlanCountController : Utility.AuthorizeApiController<T_BI_TRAIN_PLAN_COUNT>
    {
        
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_TRAIN_PLAN_COUNT>> Entities([FromBody] KeywordFilter filter)
        {
            // Passing null as the first argument leaves the body filter as the only input the
            // helper gets from this action.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_TRAIN_PLAN_COUNT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_BI_TRAIN_PLAN_COUNT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_BI_TRAIN_PLAN_COUNT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this delete is a GET, a plain URL such as Delete?id=7 reaches it.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_TRAIN_PLAN_COUNT entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_BI_TRAIN_PLAN_COUNT> entity)
        {
            // Unwraps the batch model's Data, and the ?. operator yields null when the bound model
            // is null.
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
        public JsonActionResult<T_BI_TRAIN_PLAN_COUNT> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

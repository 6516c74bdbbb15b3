/*
 * Routes api/HM/EvaluateResultRiskEmergencyMeasures requests for
 * T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES to the generic AuthorizeApiController base. Each
 * action is a one-line pass-through: the bound filter, page filter, entity, batch wrapper or id
 * string goes to one base Wit method, and its result is returned as is. Reading, ordering, paging,
 * updating and deleting all happen in the base class. The class holds no state, so the actions
 * have no required call order.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Every action path is this prefix plus the action's own Route segment, such as
    /// .../OrderEntities.
    /// </summary>
    [Route("api/HM/EvaluateResultRiskEmergencyMeasures")]

    public class EvaluateResultRiskEmergencyMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in delegating to WitOrderEntities.
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same KeywordPageFilter input as Paged, sent to WitOrderPaged.
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES entity)
        {
            return base.WitUpdate(entity);
        }
              
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES> entity)
        {
            // A null body short-circuits at ?. and sends null on, so any null handling for batch
            // updates belongs to WitBantchUpdate.
            return base.WitBantchUpdate(entity?.Data);
        }


        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // GET action: ids is read from the query string as one string and passed on without
            // splitting or checking.
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }
    }
}

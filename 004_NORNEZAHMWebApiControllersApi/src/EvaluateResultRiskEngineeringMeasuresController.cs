/*
 * Serves T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES records over HTTP under
 * api/HM/EvaluateResultRiskEngineeringMeasures. ASP.NET Core binds the request to a filter, entity
 * or id string, each action passes it to one Wit method inherited from AuthorizeApiController, and
 * that return value is the response. The Order variants mirror the plain reads but call the
 * ordering base methods. Delete and BatchDelete are GET routes with query parameters, and the rest
 * are POST routes with JSON bodies.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/EvaluateResultRiskEngineeringMeasures")]

    public class EvaluateResultRiskEngineeringMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            // Returns the full matching sequence from WitEntities with no paging; use Paged for
            // large result sets.
            return base.WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page position and size come from the KeywordPageFilter body, and WitPaged builds the
            // PagedActionResult.
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Binds id from the query string because the action is GET and id is a simple type.
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES entity)
        {
            return base.WitUpdate(entity);
        }
              
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES> entity)
        {
            // Only the Data of the batch wrapper is forwarded, and a null body yields null through
            // ?. rather than an exception here.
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
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same body shape as Entities but asks WitEntity for a single matching
            // record.
            return base.WitEntity(filter: filter);
        }
    }
}

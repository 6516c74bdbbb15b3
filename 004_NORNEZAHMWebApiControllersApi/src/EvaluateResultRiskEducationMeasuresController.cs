/*
 * Provides the CRUD-style web API for T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES under
 * api/HM/EvaluateResultRiskEducationMeasures. Requests come in through ASP.NET Core model binding,
 * go unchanged to a base-class Wit method, and that method's result becomes the response. The POST
 * actions read JSON bodies, while Delete and BatchDelete are GET actions that read ids from the
 * query string. All data access and filtering live in AuthorizeApiController, which this class
 * only specializes by entity type.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/EvaluateResultRiskEducationMeasures")]

    public class EvaluateResultRiskEducationMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Plain paged read; OrderPaged is the same call routed to WitOrderPaged instead.
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // GET with a simple string parameter, so a request like .../Delete?id=abc binds id to
            // "abc"; without the query value id is null and still goes to WitRealDelete.
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES entity)
        {
            // Receives the whole entity as JSON and leaves it to WitUpdate to decide which record
            // it targets and what the bool result means.
            return base.WitUpdate(entity);
        }
              
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES> entity)
        {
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
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities but returns one entity through WitEntity
            // instead of a sequence.
            return base.WitEntity(filter: filter);
        }
    }
}

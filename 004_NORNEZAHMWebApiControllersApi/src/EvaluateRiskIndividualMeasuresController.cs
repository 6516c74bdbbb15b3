/*
 * Serves HTTP endpoints under api/HM/EvaluateRiskIndividualMeasures for
 * T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES records. Each action is a single call into a method
 * inherited from AuthorizeApiController, which does the querying, paging, updating and deleting
 * and builds the returned result. The controller has no fields, so requests share nothing here and
 * can come in any order. Filters, page filters and entities are read from the JSON request body.
 * Both delete actions use GET and read their keys from the query string instead.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{	
	/// <summary>
	/// Action routes are combined with this prefix, so Paged is reached at POST
	/// api/HM/EvaluateRiskIndividualMeasures/Paged.
	/// </summary>
	[Route("api/HM/EvaluateRiskIndividualMeasures")]
    public class EvaluateRiskIndividualMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES>> Entities([FromBody]KeywordFilter filter)
	    {
            return base.WitEntities(null, filter);
	    }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES entity)
        {
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// The wrapper's Data property is what gets forwarded. If the body binds to null,
        /// entity?.Data evaluates to null instead of throwing here, so WitBantchUpdate receives
        /// null and decides the outcome.
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES> entity)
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
        public JsonActionResult<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

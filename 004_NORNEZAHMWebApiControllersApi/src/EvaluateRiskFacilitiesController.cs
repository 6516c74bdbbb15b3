/*
 * Serves HTTP endpoints under api/HM/EvaluateRiskFacilities for T_HM_EVALUATE_RISK_FACILITIES
 * records: listing, paging, single fetch, update, batch update, delete and batch delete. Every
 * action hands its bound input straight to a method inherited from AuthorizeApiController, so
 * filtering, persistence and the shape of the result are all decided in that base class. The
 * controller keeps no state of its own, and its actions need no particular call order. Queries and
 * writes arrive as POSTs with JSON bodies, while both deletes are GETs that take their keys from
 * the query string.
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
	/// Each action route is appended to this prefix, so Entities answers at POST
	/// api/HM/EvaluateRiskFacilities/Entities.
	/// </summary>
	[Route("api/HM/EvaluateRiskFacilities")]
    public class EvaluateRiskFacilitiesController : AuthorizeApiController<T_HM_EVALUATE_RISK_FACILITIES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_FACILITIES>> Entities([FromBody]KeywordFilter filter)
	    {
            return base.WitEntities(null, filter);
	    }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_FACILITIES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_FACILITIES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_FACILITIES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// The string parameter has no [FromBody], so it binds from the query string, as in GET
        /// api/HM/EvaluateRiskFacilities/Delete?id=7.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_FACILITIES entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_FACILITIES> entity)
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
        public JsonActionResult<T_HM_EVALUATE_RISK_FACILITIES> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

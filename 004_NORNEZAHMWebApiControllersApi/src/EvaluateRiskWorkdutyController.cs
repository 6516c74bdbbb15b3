/*
 * Serves HTTP endpoints under api/HM/EvaluateRiskWorkduty for T_HM_EVALUATE_RISK_WORKDUTY records.
 * Each action converts the request into a filter, entity or key string and passes it unchanged to
 * an inherited AuthorizeApiController method, which produces the JSON or paged result. The
 * controller has no fields, so nothing is shared between calls and no call order is required.
 * Queries and writes are POSTs with JSON bodies. Delete and BatchDelete are GETs whose keys come
 * from the query string.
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
	[Route("api/HM/EvaluateRiskWorkduty")]
    public class EvaluateRiskWorkdutyController : AuthorizeApiController<T_HM_EVALUATE_RISK_WORKDUTY>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_WORKDUTY>> Entities([FromBody]KeywordFilter filter)
	    {
            return base.WitEntities(null, filter);
	    }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_WORKDUTY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// The KeywordPageFilter body goes straight to WitPaged, which builds the
        /// PagedActionResult. The page size and position travel inside that filter.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_WORKDUTY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_WORKDUTY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_WORKDUTY entity)
        {
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// The entities come wrapped in BatchUpdateModel, and only its Data is forwarded. A null
        /// body yields null through entity?.Data instead of throwing at this point.
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_WORKDUTY> entity)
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
        public JsonActionResult<T_HM_EVALUATE_RISK_WORKDUTY> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

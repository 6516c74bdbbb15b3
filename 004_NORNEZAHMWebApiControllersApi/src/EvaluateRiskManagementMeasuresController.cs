/*
 * Serves HTTP endpoints under api/HM/EvaluateRiskManagementMeasures for
 * T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES records. Each action is a thin pass-through: it binds the
 * request, calls the matching inherited AuthorizeApiController method and returns its result. All
 * querying, ordering, paging and persistence therefore happen in that base class. The controller
 * carries no state, so its actions can be called independently and in any order. Body-bound POSTs
 * carry filters and entities, while deletes are GETs with keys in the query string.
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
	/// This prefix is joined with each action route, so Update is reached at POST
	/// api/HM/EvaluateRiskManagementMeasures/Update.
	/// </summary>
	[Route("api/HM/EvaluateRiskManagementMeasures")]
    public class EvaluateRiskManagementMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES>> Entities([FromBody]KeywordFilter filter)
	    {
            return base.WitEntities(null, filter);
	    }

        /// <summary>
        /// This action takes the same KeywordFilter body as Entities but passes it to
        /// WitOrderEntities. Any difference between the two results comes from that base method.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// All keys arrive in one query-string value, e.g. BatchDelete?ids=3,5. Splitting that
        /// value into individual keys is left to WitRealBatchDelete.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

/*
 * Serves HTTP endpoints under api/HM/EvaluateRiskLec for T_HM_EVALUATE_RISK_LEC records. Every
 * action forwards its bound argument to an inherited AuthorizeApiController method and returns
 * that method's result unchanged, so the behaviour of each endpoint lives in the base class. No
 * state is held on the controller, and no action depends on another having run first. Read and
 * write requests post JSON bodies, while the two deletes are GETs with query-string keys.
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
	[Route("api/HM/EvaluateRiskLec")]
    public class EvaluateRiskLecController : AuthorizeApiController<T_HM_EVALUATE_RISK_LEC>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_LEC>> Entities([FromBody]KeywordFilter filter)
	    {
            return base.WitEntities(null, filter);
	    }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_LEC>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_LEC> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RISK_LEC> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Because this is an HttpGet and id is a simple string, the value comes from the query
        /// string, e.g. Delete?id=12.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_LEC entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_LEC> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// The single-record lookup is a POST so that its KeywordFilter can be read from the JSON
        /// body. WitEntity returns one entity rather than a list.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RISK_LEC> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

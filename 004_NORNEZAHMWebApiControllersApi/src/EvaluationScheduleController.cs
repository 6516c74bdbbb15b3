/*
 * Serves T_HM_EVALUATION_SCHEDULE records under api/HM/EvaluationSchedule. The controller is only
 * a routing layer: each of its nine actions hands the bound request data to a same-purpose method
 * inherited from AuthorizeApiController<T_HM_EVALUATION_SCHEDULE> and returns that method's
 * result. Queries and writes receive JSON bodies through [FromBody], whereas Delete and
 * BatchDelete are GET endpoints whose identifiers arrive as query-string values.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/EvaluationSchedule")]
    public class EvaluationScheduleController : AuthorizeApiController<T_HM_EVALUATION_SCHEDULE>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_SCHEDULE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_SCHEDULE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// The KeywordPageFilter body goes unchanged to WitPaged, which builds the
        /// PagedActionResult.
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_EVALUATION_SCHEDULE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATION_SCHEDULE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Because this is a GET route, the id is bound from the query string instead of a body.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATION_SCHEDULE entity)
        {
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// entity?.Data forwards null when the bound model is null, so no NullReferenceException is
        /// raised here.
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATION_SCHEDULE> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// This returns one entity instead of a list, yet it is still a POST so the filter can
        /// travel as JSON.
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_EVALUATION_SCHEDULE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }

    }
}

/*
 * Serves T_HM_RISK_RECORD_IDENTIFYING records under api/HM/RiskRecordIdentifying. Every action is
 * a one-line pass-through: the filter, page filter, entity, batch model's Data or id string bound
 * from the request goes to the corresponding method of
 * AuthorizeApiController<T_HM_RISK_RECORD_IDENTIFYING>, and the caller receives whatever that
 * method returns. Read and update routes are POSTs with JSON bodies, and the delete routes are
 * GETs taking ids from the query string.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/RiskRecordIdentifying")]
    public class RiskRecordIdentifyingController : AuthorizeApiController<T_HM_RISK_RECORD_IDENTIFYING>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_IDENTIFYING>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        /// <summary>
        /// Shares its input type with Entities and differs only in calling WitOrderEntities.
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_IDENTIFYING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_IDENTIFYING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_IDENTIFYING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// The id arrives through the query string, because the route answers GET and has no body.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_RISK_RECORD_IDENTIFYING entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_IDENTIFYING> entity)
        {
            // Only the Data collection of the batch model is passed on, and null is passed if the
            // model itself failed to bind.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// The whole ids value is handed over as one string; parsing it is WitRealBatchDelete's
        /// job.
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_IDENTIFYING> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }

    }
}

/*
 * Serves T_HM_RISK_RECORD_USER records under api/HM/RiskRecordUser. No action contains logic of
 * its own: each of the nine passes its model-bound argument to the matching method inherited from
 * AuthorizeApiController<T_HM_RISK_RECORD_USER> and returns that result directly, so behaviour
 * changes belong in the base class. Body-bound POST routes handle querying, paging, reading and
 * updating, while GET routes handle single and batch deletes from query-string ids.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/RiskRecordUser")]
    public class RiskRecordUserController : AuthorizeApiController<T_HM_RISK_RECORD_USER>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_USER>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_RECORD_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// The KeywordPageFilter comes from the JSON body and is forwarded by name to WitPaged.
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_RISK_RECORD_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_RECORD_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// The id parameter binds from the query string because this endpoint accepts GET.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_RISK_RECORD_USER entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_RECORD_USER> entity)
        {
            // A null batch model becomes a null argument through ?., rather than an exception
            // here.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// This POST returns a single entity chosen through WitEntity from the KeywordFilter in the
        /// body.
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_RISK_RECORD_USER> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }

    }
}

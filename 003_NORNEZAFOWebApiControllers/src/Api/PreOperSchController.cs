/*
 * Exposes HTTP endpoints for T_FO_PRE_OPER_SCH records, and each action only forwards its bound
 * request data to a matching method inherited from AuthorizeApiController. Listing, paging and
 * single-record reads are POSTs that take a filter object from the JSON body. The two delete
 * actions are GETs that read their ids from the request instead. The controller holds no state of
 * its own, so its actions can be called in any order.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;


namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// The class route is joined with each action route, so Entities answers at
    /// api/FO/PreOperSch/Entities.
    /// </summary>
    [Route("api/FO/PreOperSch")]
    public class PreOperSchController : AuthorizeApiController<T_FO_PRE_OPER_SCH>
    {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_OPER_SCH>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities<T_FO_PRE_OPER_SCH>(null,filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_OPER_SCH>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities<T_FO_PRE_OPER_SCH>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged<T_FO_PRE_OPER_SCH>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged<T_FO_PRE_OPER_SCH>(null, pageFilter);
        }

        /// <summary>
        /// Because this is a GET with a plain string parameter, id is bound from the request rather
        /// than the body, e.g. api/FO/PreOperSch/Delete?id=abc.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);

        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_PRE_OPER_SCH entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_PRE_OPER_SCH> entity)
        {
            // If the body binds to null, the null-conditional passes null on instead of throwing
            // here.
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
        public JsonActionResult<T_FO_PRE_OPER_SCH> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity<T_FO_PRE_OPER_SCH>(null, filter);
        }

    }
}

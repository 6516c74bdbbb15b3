/*
 * Serves HTTP endpoints for T_OP_CHARGE_TIME_SET records under api/OP/ChargeTimeSet, and each
 * action hands its bound arguments unchanged to a helper inherited from AuthorizeApiController,
 * which does the querying, paging and saving. The controller holds no state of its own, and no
 * action depends on another having been called first, so any behaviour specific to this record
 * type would have to be added in these methods.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// 充电时间设置 API
    /// </summary> 
    [Route("api/OP/ChargeTimeSet")]
    public class ChargeTimeSetController : AuthorizeApiController<T_OP_CHARGE_TIME_SET>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_CHARGE_TIME_SET>> Entities([FromBody] KeywordFilter filter)
        {
            // Every query action in this controller passes null as the first helper argument, and
            // the filter is read from the JSON request body.
            return WitEntities(null, filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_CHARGE_TIME_SET>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_OP_CHARGE_TIME_SET> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_OP_CHARGE_TIME_SET> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete is a GET with no id segment in its route, so id binds from the query string,
            // e.g. GET api/OP/ChargeTimeSet/Delete?id=42.
            return WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_CHARGE_TIME_SET entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_CHARGE_TIME_SET> entity)
        {
            // The null-conditional means a missing or unbindable body forwards null to the helper
            // instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_CHARGE_TIME_SET> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

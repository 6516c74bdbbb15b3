/*
 * Serves T_CM_ABILITY_EVALUATE records over HTTP. Each action passes its bound input unchanged to
 * an inherited Wit* helper of the generic base controller and returns that helper's result as is.
 * Reads and updates are POSTs that take JSON bodies, while both deletes are GETs that take plain
 * strings.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// The class-level route prefixes each action route, so the list read is posted to
    /// api/CM/AbilityEvaluate/Entities.
    /// </summary>
    [Route("api/CM/AbilityEvaluate")]
    public class AbilityEvaluateController : Utility.AuthorizeApiController<T_CM_ABILITY_EVALUATE>
    {
       
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_EVALUATE>> Entities([FromBody] KeywordFilter filter)
        {
            // The leading argument is null in each filter-based read here, so only the body filter
            // reaches the helper.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_ABILITY_EVALUATE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_ABILITY_EVALUATE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_ABILITY_EVALUATE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no binding attribute, the string id comes from the query string, as in
            // Delete?id=42.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_ABILITY_EVALUATE entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_ABILITY_EVALUATE> entity)
        {
            // The null-conditional hands the helper null instead of throwing when the body binds
            // to no model.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_ABILITY_EVALUATE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

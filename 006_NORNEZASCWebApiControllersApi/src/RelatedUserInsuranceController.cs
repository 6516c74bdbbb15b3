/*
 * Provides the api/OG/RelatedUserInsurance endpoints for T_OG_RELATED_USER_INSURANCE records. The
 * class body consists only of thin wrappers over inherited AuthorizeApiController methods.
 * Changing how records are filtered, paged or removed therefore means changing those base helpers,
 * which this class shares with the other controllers built on the same base.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 与被调查人相关的过往保险
    /// </summary>
    [Route("api/OG/RelatedUserInsurance")]
    public class RelatedUserInsuranceController : AuthorizeApiController<T_OG_RELATED_USER_INSURANCE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_USER_INSURANCE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// An ordered list read that takes the same input as Entities; the ordering itself is
        /// applied by WitOrderEntities.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_USER_INSURANCE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_RELATED_USER_INSURANCE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_USER_INSURANCE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        /// <summary>
        /// The body is bound to a full T_OG_RELATED_USER_INSURANCE and passed to WitUpdate without
        /// any check in this action.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_USER_INSURANCE entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_USER_INSURANCE> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// Mirrors Delete but takes a single ids query-string value, which is given whole to
        /// WitRealBatchDelete.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// A single-record read by POST, so the filter travels in the request body rather than the
        /// URL.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_RELATED_USER_INSURANCE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

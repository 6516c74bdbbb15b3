/*
 * Offers listing, paging, single-entity lookup, update and delete endpoints for
 * T_SC_MT_CONTENT_DEAL under api/SC/MtContentDeal. Each action only forwards its bound argument to
 * the matching Wit helper of AuthorizeApiController<T_SC_MT_CONTENT_DEAL>, so behaviour changes
 * belong in that base class rather than here.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api {


    [Route("api/SC/MtContentDeal")]
    public class MtContentDealController : AuthorizeApiController<T_SC_MT_CONTENT_DEAL> {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_CONTENT_DEAL>> Entities([FromBody]KeywordFilter filter) {
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// OrderEntities shares the KeywordFilter body of Entities and differs only by calling
        /// WitOrderEntities.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_CONTENT_DEAL>> OrderEntities([FromBody]KeywordFilter filter) {
            return WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_CONTENT_DEAL> Paged([FromBody]KeywordPageFilter pageFilter) {
            return WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_CONTENT_DEAL> OrderPaged([FromBody]KeywordPageFilter pageFilter) {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            // Calls WitRealDelete through this, the same inherited member an unqualified call
            // would reach.
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_CONTENT_DEAL entity) {
            // No validation or null check happens in this method; whatever the model binder
            // produced is passed to WitUpdate.
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_MT_CONTENT_DEAL> entity) {
            return this.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// Also a GET: the key list comes as one ids query-string value rather than a request body.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_CONTENT_DEAL> Get([FromBody]KeywordFilter filter) {
            return WitEntity(filter: filter);
        }
    }
}

/*
 * Maps HTTP endpoints under api/SC/MtConfig onto T_SC_MT_CONFIG operations by forwarding each
 * request, unchanged, to a Wit-prefixed method inherited from
 * AuthorizeApiController<T_SC_MT_CONFIG>. The controller keeps no state, so filtering, paging and
 * persistence behaviour come from the base class.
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


    [Route("api/SC/MtConfig")]
    public class MtConfigController : AuthorizeApiController<T_SC_MT_CONFIG> {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_CONFIG>> Entities([FromBody]KeywordFilter filter) {
            return WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_CONFIG>> OrderEntities([FromBody]KeywordFilter filter) {
            return WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_CONFIG> Paged([FromBody]KeywordPageFilter pageFilter) {
            return WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_CONFIG> OrderPaged([FromBody]KeywordPageFilter pageFilter) {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Delete is a GET, so id binds from the query string, as in api/SC/MtConfig/Delete?id=
        /// followed by the key.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_CONFIG entity) {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_MT_CONFIG> entity) {
            // The null-conditional access passes null on to the helper when the request body is
            // absent, rather than throwing here.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_CONFIG> Get([FromBody]KeywordFilter filter) {
            return WitEntity(filter: filter);
        }
    }
}

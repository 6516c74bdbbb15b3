/*
 * Serves T_SC_MT_CONTENT records at api/SC/MtContent, with every action a single call into the
 * generic helpers of AuthorizeApiController<T_SC_MT_CONTENT>. Queries and updates arrive as JSON
 * bodies, while both deletes are GET requests keyed by query-string values.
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


    /// <summary>
    /// Attribute routing appends each action's template to this prefix, giving paths such as
    /// api/SC/MtContent/OrderPaged.
    /// </summary>
    [Route("api/SC/MtContent")]
    public class MtContentController : AuthorizeApiController<T_SC_MT_CONTENT> {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_CONTENT>> Entities([FromBody]KeywordFilter filter) {
            return WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_CONTENT>> OrderEntities([FromBody]KeywordFilter filter) {
            return WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_CONTENT> Paged([FromBody]KeywordPageFilter pageFilter) {
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Takes the same KeywordPageFilter as Paged; the two differ only in which inherited helper
        /// runs.
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_CONTENT> OrderPaged([FromBody]KeywordPageFilter pageFilter) {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id) {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_CONTENT entity) {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_MT_CONTENT> entity) {
            // entity?.Data yields null for an empty body, so a missing payload reaches
            // WitBantchUpdate as null instead of failing in this method.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids) {
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// Uses POST so the KeywordFilter can travel in the body, and returns one T_SC_MT_CONTENT
        /// rather than a collection.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_CONTENT> Get([FromBody]KeywordFilter filter) {
            return WitEntity(filter: filter);
        }
    }
}

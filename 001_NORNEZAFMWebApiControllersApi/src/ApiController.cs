/*
 * Serves HTTP endpoints under api/FM/Api for T_FM_API records. Each action hands its request body
 * or query value to a helper inherited from AuthorizeApiController<T_FM_API> and returns that
 * helper's result unchanged. Listing, paging, reading, saving and deleting therefore behave as the
 * base class defines them, and the controller keeps no state of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Entities;
using System.Linq.Expressions;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    [Route("api/FM/Api")]
    public class ApiController : AuthorizeApiController<T_FM_API>
    {

        #region 系统

        /// <summary>
        /// This action passes null as the first argument, so the filter from the body is the only
        /// input it supplies.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_API>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities<T_FM_API>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_API>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities<T_FM_API>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_API> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_API> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// The record id comes from the query string of a GET request, not from a body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_API entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_API> entity)
        {
            // A null body yields null Data here instead of an exception, and that null is handed
            // to the helper as it is.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids value is passed on as one raw string and is not split or checked here.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_API> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


        #endregion
    }
}

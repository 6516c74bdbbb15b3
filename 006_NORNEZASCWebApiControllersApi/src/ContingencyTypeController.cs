/*
 * Serves T_CM_CONTINGENCY_TYPE records over HTTP at api/CM/ContingencyType through nine actions,
 * each a one-line call into a helper of AuthorizeApiController<T_CM_CONTINGENCY_TYPE>. Reads
 * accept a KeywordFilter or KeywordPageFilter from the request body, writes accept entities from
 * the body, and deletes accept ids from the query string. The controller holds no state and needs
 * no call order, and each action returns whatever its inherited helper returns.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action route is joined to this prefix, for example POST api/CM/ContingencyType/Paged.
    /// </summary>
    [Route("api/CM/ContingencyType")]
    public class ContingencyTypeController : AuthorizeApiController<T_CM_CONTINGENCY_TYPE>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_CONTINGENCY_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_CONTINGENCY_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_CONTINGENCY_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_CONTINGENCY_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is a plain string bound from the query string of the GET request, such as
            // Delete?id=42, and is forwarded unchecked.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_CONTINGENCY_TYPE entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_CONTINGENCY_TYPE> entity)
        {
            // If no body was bound, entity is null and the helper receives null; otherwise only
            // the wrapper's Data member is passed on.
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
        public JsonActionResult<T_CM_CONTINGENCY_TYPE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


    }
}

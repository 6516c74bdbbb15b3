/*
 * Exposes HTTP endpoints under api/FO/JobActivityFlow for T_FO_JOB_ACTIVITY_FLOW records. Each
 * action binds its request and hands it straight to an inherited Wit helper of the generic base
 * controller, which is closed over that entity type. The actions hold no fields and share no
 * state, so they can be called in any order. All querying, paging, saving and deleting is done by
 * the base helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using AutoMapper;
using log4net.Plugin;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore.Query.Internal;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业活动流程控制器
    /// </summary>
    [Route("api/FO/JobActivityFlow")]
    public class JobActivityFlowController : AuthorizeApiController<T_FO_JOB_ACTIVITY_FLOW>
    {
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_FLOW>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is passed as null and the posted filter carries the query
            // conditions; every read action in this class uses the same pairing.
            return WitEntities(null, filter);
        }

        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_FLOW>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_FLOW> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }


        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_FLOW> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null,pageFilter);
        }

        [Route("Delete")]
        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete is a GET, so id is bound from the query string, as in
            // api/FO/JobActivityFlow/Delete?id=...; when the caller leaves it out, id arrives as
            // null.
            return WitRealDelete(id);
          
        }

        [Route("Update")]
        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_ACTIVITY_FLOW entity)
        {
            return WitUpdate(entity);
        }

        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_JOB_ACTIVITY_FLOW> entity)
        {
            // The null-conditional hands null to the helper when the body binds to null, instead
            // of throwing here.
            return WitBantchUpdate(entity?.Data);
        }
        
        [Route("BatchDelete")]
        [HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [Route("Get")]
        [HttpPost]
        public JsonActionResult<T_FO_JOB_ACTIVITY_FLOW> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

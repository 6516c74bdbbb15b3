/*
 * Provides the JobActivityMeasure API for T_FO_JOB_ACTIVITY_MEASURE rows. Reads return lists,
 * pages or a single record through POSTed keyword filters. Writes cover update, batch update,
 * delete and batch delete. Each action is one call to a Wit helper inherited from the generic
 * base, which is typed to this entity, so the controller itself supplies only routes, HTTP verbs
 * and binding.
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
    /// 作业活动措施控制器
    /// </summary>
    [Route("api/FO/JobActivityMeasure")]
    public class JobActivityMeasureController : AuthorizeApiController<T_FO_JOB_ACTIVITY_MEASURE>
    {
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }


        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [Route("Delete")]
        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // Both delete actions are GET requests with their key in the query string, so a call
            // with no id or ids parameter reaches the helper with null.
            return WitRealDelete(id);
          
        }

        [Route("Update")]
        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_ACTIVITY_MEASURE entity)
        {
            return WitUpdate(entity);
        }

        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_JOB_ACTIVITY_MEASURE> entity)
        {
            // Only the Data member of the posted wrapper is forwarded; the ?. operator keeps a
            // null body from raising a NullReferenceException in this action.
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
        public JsonActionResult<T_FO_JOB_ACTIVITY_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            // Get is a POST rather than a GET because its KeywordFilter is read from the request
            // body; it returns a single entity rather than a list.
            return WitEntity(null, filter);
        }
    }
}

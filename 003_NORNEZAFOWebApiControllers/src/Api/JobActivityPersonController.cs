/*
 * Handles api/FO/JobActivityPerson for T_FO_JOB_ACTIVITY_PERSON records by forwarding each action
 * to the matching Wit helper of the generic base controller. Reads of lists, pages or a single
 * entity are POSTs that carry a keyword filter in the body. Deletes are GETs keyed by query-string
 * ids, and updates post either the entity or a batch wrapper. The controller keeps no state of its
 * own.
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
    /// 作业活动人员关系控制器
    /// </summary>
    [Route("api/FO/JobActivityPerson")]
    public class JobActivityPersonController : AuthorizeApiController<T_FO_JOB_ACTIVITY_PERSON>
    {
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_PERSON>> Entities([FromBody] KeywordFilter filter)
        {
            // The route resolves to api/FO/JobActivityPerson/Entities; WitEntities receives null
            // as its first argument and the posted filter as its second.
            return WitEntities(null, filter);
        }

        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }


        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [Route("Delete")]
        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // With HttpGet and a plain string parameter, id is bound from the query string and is
            // null when the caller leaves it out.
            return WitRealDelete(id);
          
        }

        [Route("Update")]
        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_ACTIVITY_PERSON entity)
        {
            return WitUpdate(entity);
        }

        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_JOB_ACTIVITY_PERSON> entity)
        {
            // entity?.Data passes null on to WitBantchUpdate when no body was bound, so this line
            // never dereferences a null wrapper.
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
        public JsonActionResult<T_FO_JOB_ACTIVITY_PERSON> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

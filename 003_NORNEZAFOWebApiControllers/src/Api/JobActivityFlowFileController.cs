/*
 * Serves api/FO/JobActivityFlowFile by sending each request for T_FO_JOB_ACTIVITY_FLOW_FILE
 * records to an inherited Wit method of the generic base controller. Each route joins the class
 * prefix to the action's own segment, for example api/FO/JobActivityFlowFile/Paged. The actions
 * keep no fields and do no work of their own. Empty filters, missing ids and failed saves are
 * therefore handled only by the base helpers.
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
    /// 作业活动相关流程文件控制器
    /// </summary>
    [Route("api/FO/JobActivityFlowFile")]
    public class JobActivityFlowFileController : AuthorizeApiController<T_FO_JOB_ACTIVITY_FLOW_FILE>
    {
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_FLOW_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_FLOW_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_FLOW_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged both take a KeywordPageFilter and pass null ahead of it; any
            // difference between them lies entirely in the base helpers they call.
            return WitPaged(null, pageFilter);
        }


        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_FLOW_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [Route("Delete")]
        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
          
        }

        [Route("Update")]
        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_ACTIVITY_FLOW_FILE entity)
        {
            return WitUpdate(entity);
        }

        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_JOB_ACTIVITY_FLOW_FILE> entity)
        {
            // If the posted body is null, entity?.Data evaluates to null rather than throwing, and
            // that null is what the helper receives.
            return WitBantchUpdate(entity?.Data);
        }
        
        [Route("BatchDelete")]
        [HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // A GET bound from the query string: the ids arrive as one string, for example
            // BatchDelete?ids=..., which is handed on unparsed.
            return WitRealBatchDelete(ids);
        }

        [Route("Get")]
        [HttpPost]
        public JsonActionResult<T_FO_JOB_ACTIVITY_FLOW_FILE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

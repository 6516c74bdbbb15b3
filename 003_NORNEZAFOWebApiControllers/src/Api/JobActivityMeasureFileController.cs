/*
 * Maps api/FO/JobActivityMeasureFile requests onto the generic base controller for
 * T_FO_JOB_ACTIVITY_MEASURE_FILE. Every action binds its input, either a JSON body or a
 * query-string value, and returns the result of one inherited Wit call unchanged. Nothing is
 * cached or shared between actions, so there is no required order of calls.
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
    /// 作业活动措施文件控制器
    /// </summary>
    [Route("api/FO/JobActivityMeasureFile")]
    public class JobActivityMeasureFileController : AuthorizeApiController<T_FO_JOB_ACTIVITY_MEASURE_FILE>
    {
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_MEASURE_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Entities and OrderEntities return whole lists rather than pages; both give null as
            // the first argument and the body filter as the second.
            return WitEntities(null, filter);
        }

        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_MEASURE_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_MEASURE_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }


        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_FO_JOB_ACTIVITY_MEASURE_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_ACTIVITY_MEASURE_FILE entity)
        {
            // Update posts one full entity in the body; BatchUpdate below posts a BatchUpdateModel
            // wrapper and forwards its Data, passing null when the body itself is null.
            return WitUpdate(entity);
        }

        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_JOB_ACTIVITY_MEASURE_FILE> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }
        
        [Route("BatchDelete")]
        [HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single query-string value, for example BatchDelete?ids=..., passed to
            // WitRealBatchDelete exactly as received.
            return WitRealBatchDelete(ids);
        }

        [Route("Get")]
        [HttpPost]
        public JsonActionResult<T_FO_JOB_ACTIVITY_MEASURE_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Get reads its filter from the body and yields one T_FO_JOB_ACTIVITY_MEASURE_FILE
            // instead of a collection.
            return WitEntity(null, filter);
        }
    }
}

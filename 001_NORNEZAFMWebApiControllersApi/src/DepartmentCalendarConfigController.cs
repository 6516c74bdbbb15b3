/*
 * Provides list, paged, single-record, update and delete endpoints for
 * T_FM_DEPARTMENT_CALENDAR_CONFIG, delegating every one to an inherited Wit helper of
 * AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG>. Reads and writes go through POST bodies
 * except the two deletes, which are GETs taking strings from the URL. No state lives in this
 * class.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// Routes resolve under api/FM/DepartmentCalendarConfig, since [controller] drops the
    /// Controller suffix from the class name.
    /// </summary>
    [Route("api/FM/[controller]")]
    public class DepartmentCalendarConfigController : AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_CALENDAR_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_CALENDAR_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Paged and OrderPaged take a KeywordPageFilter rather than a KeywordFilter and return a
        /// PagedActionResult instead of a JsonActionResult.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_CALENDAR_CONFIG entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_CALENDAR_CONFIG> entity)
        {
            // The ?. guard means a missing body reaches WitBantchUpdate as null rather than
            // failing before the call.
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
        public JsonActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            // Get posts the same KeywordFilter type as Entities but returns a single
            // T_FM_DEPARTMENT_CALENDAR_CONFIG instead of a sequence.
            return WitEntity(null, filter);
        }
    }
}

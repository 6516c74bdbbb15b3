/*
 * Routes CRUD-style requests for T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL to the generic helpers
 * inherited from AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL>. Each action
 * passes its model-bound argument, with null in front for the query helpers, to one Wit method and
 * returns the result as is. The class has no fields and no ordering rules between calls.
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
    /// The [controller] token yields the base path api/FM/DepartmentCalendarConfigDetail.
    /// </summary>
    [Route("api/FM/[controller]")]
    public class DepartmentCalendarConfigDetailController : AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// [FromBody] deserializes the entire JSON body into one KeywordPageFilter.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete forwards the single id string to WitRealDelete, while BatchDelete forwards
            // its ids string to WitRealBatchDelete; both are GET requests.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL> entity)
        {
            // BatchUpdateModel wraps the records in its Data member; only that member, or null
            // when the body is null, is handed on.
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
        public JsonActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

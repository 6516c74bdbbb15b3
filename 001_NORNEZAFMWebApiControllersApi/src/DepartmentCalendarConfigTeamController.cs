/*
 * Maps HTTP requests for T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM onto the Wit helper methods
 * inherited from AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>. Filters, page
 * filters and entities bind from POST JSON bodies and ids from GET URLs. Each result returns
 * unchanged from its helper, so everything beyond binding and routing happens in the base class.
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
    /// Requests go to api/FM/DepartmentCalendarConfigTeam followed by the action's route, where
    /// [controller] is the class name without Controller.
    /// </summary>
    [Route("api/FM/[controller]")]
    public class DepartmentCalendarConfigTeamController : AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same arguments as Entities; only the helper changes, to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM> entity)
        {
            // entity?.Data turns an absent body into a null argument instead of an exception in
            // this action.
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
        public JsonActionResult<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM> Get([FromBody] KeywordFilter filter)
        {
            // Returns one T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM, selected from the posted
            // KeywordFilter by WitEntity with null as its first argument.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Routes HTTP requests for T_SC_MT_MEETING_THEME records to helpers inherited from
 * AuthorizeApiController<T_SC_MT_MEETING_THEME>, and each action only makes that one call. The
 * queries forward the JSON filter with null as the first argument, and the writes forward the
 * posted entity, the batch contents or the id string. The controller keeps no fields, so requests
 * do not depend on each other. Access checks and persistence belong to the base class.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action route is added to this prefix, so the ordered page is POST
    /// api/SC/MtMeetingTheme/OrderPaged.
    /// </summary>
    [Route("api/SC/MtMeetingTheme")]
    public class MtMeetingThemeController : AuthorizeApiController<T_SC_MT_MEETING_THEME>
    {

        [Route("Entities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_THEME>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [Route("OrderEntities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_THEME>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [Route("Paged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_THEME> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [Route("OrderPaged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_THEME> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // OrderPaged takes the same KeywordPageFilter as Paged, and the only difference
            // between them is that it calls WitOrderPaged instead of WitPaged.
            return this.WitOrderPaged(null, pageFilter);
        }

        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }

        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_THEME entity)
        {
            return this.WitUpdate(entity);
        }

        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_THEME> entity)
        {
            return this.WitBantchUpdate(entity?.Data);
        }

        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }



        [Route("Get"), HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_THEME> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }



    }
}

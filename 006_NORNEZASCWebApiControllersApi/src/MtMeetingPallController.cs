/*
 * Serves HTTP endpoints for T_SC_MT_MEETING_PALL records, and every action is a one-line
 * pass-through to a helper inherited from AuthorizeApiController<T_SC_MT_MEETING_PALL>. The read
 * actions take a KeywordFilter or KeywordPageFilter from the JSON body and pass it on with null as
 * the first argument. The write actions forward the entity, the batch data or the id string
 * unchanged. The controller keeps no state of its own, so authorization, querying and persistence
 * all happen in the base class.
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
    /// This class route is joined to each action's route, so the paged query, for example, is POST
    /// api/SC/MtMeetingPall/Paged.
    /// </summary>
    [Route("api/SC/MtMeetingPall")]
    public class MtMeetingPallController : AuthorizeApiController<T_SC_MT_MEETING_PALL>
    {

        [Route("Entities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PALL>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [Route("OrderEntities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PALL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [Route("Paged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PALL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [Route("OrderPaged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PALL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }

        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_PALL entity)
        {
            return this.WitUpdate(entity);
        }

        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_PALL> entity)
        {
            // The null-conditional operator hands null to the helper instead of throwing when the
            // request has no body.
            return this.WitBantchUpdate(entity?.Data);
        }

        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }



        [Route("Get"), HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_PALL> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }



    }
}

/*
 * Maps HTTP routes for T_SC_MT_MEETING_PJOIN data onto helpers inherited from
 * AuthorizeApiController<T_SC_MT_MEETING_PJOIN>. Each action has one statement: the query actions
 * pass null plus the body filter, and the mutating actions pass the received entity, the batch
 * list or the id string. Because nothing is stored on the controller, the calls need no particular
 * order. Validation, authorization and storage rest with the base class.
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
    /// The class prefix combines with each action route, so POST api/SC/MtMeetingPjoin/Entities
    /// returns the unpaged list.
    /// </summary>
    [Route("api/SC/MtMeetingPjoin")]
    public class MtMeetingPjoinController : AuthorizeApiController<T_SC_MT_MEETING_PJOIN>
    {

        [Route("Entities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PJOIN>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [Route("OrderEntities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PJOIN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [Route("Paged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PJOIN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [Route("OrderPaged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PJOIN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }

        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_PJOIN entity)
        {
            return this.WitUpdate(entity);
        }

        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_PJOIN> entity)
        {
            return this.WitBantchUpdate(entity?.Data);
        }

        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed on whole, with no splitting or parsing done in this action.
            return this.WitRealBatchDelete(ids);
        }



        [Route("Get"), HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_PJOIN> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }



    }
}

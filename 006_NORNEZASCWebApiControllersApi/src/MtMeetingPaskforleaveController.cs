/*
 * Exposes T_SC_MT_MEETING_PASKFORLEAVE records over HTTP through actions that each delegate
 * straight to a helper on AuthorizeApiController<T_SC_MT_MEETING_PASKFORLEAVE>. The list, paged
 * and single-record reads forward the body filter and pass null as the first argument. Update,
 * batch update and both deletes forward the entity, the batch payload or the raw id text. No
 * fields are declared here, so no state is shared between calls, and authorization and data access
 * come from the inherited helpers.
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
    /// Each action's route is appended to this prefix, so a single update is POST
    /// api/SC/MtMeetingPaskforleave/Update.
    /// </summary>
    [Route("api/SC/MtMeetingPaskforleave")]
    public class MtMeetingPaskforleaveController : AuthorizeApiController<T_SC_MT_MEETING_PASKFORLEAVE>
    {

        [Route("Entities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PASKFORLEAVE>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [Route("OrderEntities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PASKFORLEAVE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [Route("Paged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PASKFORLEAVE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [Route("OrderPaged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PASKFORLEAVE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete answers GET, so the id comes from the query string, as in
            // api/SC/MtMeetingPaskforleave/Delete?id=42, and reaches the helper unchecked.
            return this.WitRealDelete(id);
        }

        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_PASKFORLEAVE entity)
        {
            return this.WitUpdate(entity);
        }

        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_PASKFORLEAVE> entity)
        {
            return this.WitBantchUpdate(entity?.Data);
        }

        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }



        [Route("Get"), HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_PASKFORLEAVE> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }



    }
}

/*
 * Provides HTTP access to T_SC_MT_MEETING_PREVIEW records by routing each request to a matching
 * helper on AuthorizeApiController<T_SC_MT_MEETING_PREVIEW>. The filter-based reads hand the body
 * filter on after a null first argument. Updates and deletes pass through the entity, the batch
 * data or the id text from the query. The controller holds no state of its own, and all real work
 * happens in the base class.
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
    /// This prefix is combined with each action's route, so the batch delete is GET
    /// api/SC/MtMeetingPreview/BatchDelete?ids=....
    /// </summary>
    [Route("api/SC/MtMeetingPreview")]
    public class MtMeetingPreviewController : AuthorizeApiController<T_SC_MT_MEETING_PREVIEW>
    {

        [Route("Entities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PREVIEW>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [Route("OrderEntities"), HttpPost]
        public JsonActionResult<IEnumerable<T_SC_MT_MEETING_PREVIEW>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [Route("Paged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PREVIEW> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [Route("OrderPaged"), HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_PREVIEW> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }

        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_MEETING_PREVIEW entity)
        {
            return this.WitUpdate(entity);
        }

        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_MEETING_PREVIEW> entity)
        {
            // If the body is missing, entity?.Data yields null, so the helper receives null rather
            // than the action throwing.
            return this.WitBantchUpdate(entity?.Data);
        }

        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }



        [Route("Get"), HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_PREVIEW> Get([FromBody] KeywordFilter filter)
        {
            // Get takes the same KeywordFilter as Entities but calls WitEntity, which returns a
            // single T_SC_MT_MEETING_PREVIEW instead of a sequence.
            return this.WitEntity(null, filter);
        }



    }
}

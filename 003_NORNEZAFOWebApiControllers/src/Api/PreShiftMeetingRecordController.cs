/*
 * Exposes HTTP endpoints for T_FO_PRE_SHIFT_MEETING_RECORD records, and each action is a single
 * call to an inherited AuthorizeApiController method for that entity type. Reads accept a filter
 * in the POST body and return a list, a page or a single record. Single and batch deletes are GET
 * requests whose ids come from the request. Updates send the entity or a batch wrapper in the
 * body.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;


namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// With this prefix the single-record read is reached at api/FO/PreShiftMeetingRecord/Get.
    /// </summary>
    [Route("api/FO/PreShiftMeetingRecord")]
    public class PreShiftMeetingRecordController : AuthorizeApiController<T_FO_PRE_SHIFT_MEETING_RECORD>
    {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_SHIFT_MEETING_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities<T_FO_PRE_SHIFT_MEETING_RECORD>(null,filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_SHIFT_MEETING_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities<T_FO_PRE_SHIFT_MEETING_RECORD>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged<T_FO_PRE_SHIFT_MEETING_RECORD>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged<T_FO_PRE_SHIFT_MEETING_RECORD>(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);

        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_PRE_SHIFT_MEETING_RECORD entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_PRE_SHIFT_MEETING_RECORD> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_PRE_SHIFT_MEETING_RECORD> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity<T_FO_PRE_SHIFT_MEETING_RECORD>(null, filter);
        }

    }
}

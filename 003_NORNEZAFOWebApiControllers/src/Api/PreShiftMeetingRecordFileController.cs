/*
 * Exposes HTTP endpoints for T_FO_PRE_SHIFT_MEETING_RECORD_FILE records, with each action
 * forwarding its bound input to an inherited AuthorizeApiController method. Filtered and ordered
 * lists, pages and single records are read by POSTing a filter in the body. Updates accept one
 * entity or a BatchUpdateModel wrapper, and deletes take ids from the request. The controller
 * stores no state, so no call depends on an earlier one.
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
    /// Action routes are combined with this prefix, e.g.
    /// api/FO/PreShiftMeetingRecordFile/OrderEntities.
    /// </summary>
    [Route("api/FO/PreShiftMeetingRecordFile")]
    public class PreShiftMeetingRecordFileController : AuthorizeApiController<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>
    {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>(null,filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);

        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_PRE_SHIFT_MEETING_RECORD_FILE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_PRE_SHIFT_MEETING_RECORD_FILE> entity)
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
        public JsonActionResult<T_FO_PRE_SHIFT_MEETING_RECORD_FILE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity<T_FO_PRE_SHIFT_MEETING_RECORD_FILE>(null, filter);
        }

    }
}

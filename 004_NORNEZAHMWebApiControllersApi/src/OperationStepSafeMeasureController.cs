/*
 * Gives clients POST and GET endpoints under api/HM/OperationStepSafeMeasure for
 * T_HM_OPERATION_STEP_SAFE_MEASURE, and each endpoint makes a single call to an inherited Wit*
 * method of AuthorizeApiController. The class holds no fields, so requests share nothing here.
 * Filters and entities come from the JSON body, while the two delete actions read their ids from
 * the query string.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.MS.Domain.Entities.HM;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Utility;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 工作步骤安全措施
    /// </summary>
    [Route("api/HM/OperationStepSafeMeasure")]
    public class OperationStepSafeMeasureController : AuthorizeApiController<T_HM_OPERATION_STEP_SAFE_MEASURE>
    {
        [HttpPost, Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP_SAFE_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }

        [HttpPost, Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP_SAFE_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Paged and OrderPaged differ only in which base method they call, WitPaged or
        /// WitOrderPaged; both pass null first and the posted KeywordPageFilter second.
        /// </summary>
        [HttpPost, Route(nameof(Paged))]
        public PagedActionResult<T_HM_OPERATION_STEP_SAFE_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost, Route(nameof(OrderPaged))]
        public PagedActionResult<T_HM_OPERATION_STEP_SAFE_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_STEP_SAFE_MEASURE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_STEP_SAFE_MEASURE> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// ids arrives as one query-string value and goes to WitRealBatchDelete unparsed; this
        /// controller does not split or check it.
        /// </summary>
        [HttpGet, Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// Get is bound as POST and reads the same KeywordFilter body as Entities, but it returns
        /// one record through WitEntity instead of a list.
        /// </summary>
        [HttpPost, Route(nameof(Get))]
        public JsonActionResult<T_HM_OPERATION_STEP_SAFE_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

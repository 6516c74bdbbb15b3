/*
 * Forwards each HTTP request under api/HM/OperationTaskAnalyzeSafeMeasure to an inherited
 * AuthorizeApiController method for T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE. The actions do not
 * inspect or alter their inputs, so paging, ordering and delete rules are the base class's. JSON
 * bodies carry filters and entities, and the GET deletes carry ids in the query string.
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
    /// 作业安全分析安全措施
    /// </summary>
    [Route("api/HM/OperationTaskAnalyzeSafeMeasure")]
    public class OperationTaskAnalyzeSafeMeasureController : AuthorizeApiController<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE>
    {
        [HttpPost, Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }

        [HttpPost, Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost, Route(nameof(Paged))]
        public PagedActionResult<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged both return PagedActionResult and pass the posted
            // KeywordPageFilter through with null first; they differ only in calling WitPaged or
            // WitOrderPaged.
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost, Route(nameof(OrderPaged))]
        public PagedActionResult<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE> entity)
        {
            // Only the Data member of the posted wrapper reaches WitBantchUpdate, and a missing
            // wrapper becomes null through the null-conditional instead of an exception here.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole ids query value is passed as one string; this action does no splitting or
            // validation of its own.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// Get is a POST that takes a KeywordFilter body, like Entities, but returns one entity
        /// from WitEntity.
        /// </summary>
        [HttpPost, Route(nameof(Get))]
        public JsonActionResult<T_HM_OPERATION_TASK_ANALYZE_SAFE_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

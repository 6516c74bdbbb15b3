/*
 * Routes requests under api/HM/OperationTaskAnalyzeDealMeasure to inherited AuthorizeApiController
 * helpers for T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE. Each action forwards its bound input
 * unchanged, so list, paged and single-record reads, updates and deletes all behave exactly as the
 * matching Wit* method does. Body-bound actions use POST, and the two deletes use GET with
 * query-string ids.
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
    /// 作业安全分析风险处置措施
    /// </summary>
    [Route("api/HM/OperationTaskAnalyzeDealMeasure")]
    public class OperationTaskAnalyzeDealMeasureController : AuthorizeApiController<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE>
    {
        [HttpPost, Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// OrderEntities takes the same body as Entities and differs only in calling
        /// WitOrderEntities; both return a JSON list of T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE.
        /// </summary>
        [HttpPost, Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost, Route(nameof(Paged))]
        public PagedActionResult<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost, Route(nameof(OrderPaged))]
        public PagedActionResult<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE entity)
        {
            // The posted entity goes to WitUpdate as bound, and nothing is checked or changed
            // before the call.
            return base.WitUpdate(entity);
        }

        [HttpPost, Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE> entity)
        {
            // entity?.Data yields null when no BatchUpdateModel is bound, so WitBantchUpdate
            // receives null rather than this action throwing.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost, Route(nameof(Get))]
        public JsonActionResult<T_HM_OPERATION_TASK_ANALYZE_DEAL_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

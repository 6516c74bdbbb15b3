/*
 * Exposes T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM through endpoints under
 * api/HM/OperationTaskAnalyzeSafeConfirm, each of which is a one-line pass-through to a Wit*
 * method of AuthorizeApiController. Query and paging actions post a keyword filter, updates post
 * entities or a batch wrapper, and deletes send ids on the query string. The controller keeps no
 * state between calls.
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
    /// 作业安全分析确认表
    /// </summary>
    [Route("api/HM/OperationTaskAnalyzeSafeConfirm")]
    public class OperationTaskAnalyzeSafeConfirmController : AuthorizeApiController<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM>
    {
        [HttpPost, Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM>> Entities([FromBody] KeywordFilter filter)
        {
            // Every read in this controller passes null as the first argument to its base method;
            // only the second argument carries the client's filter.
            return base.WitEntities(null, filter);
        }

        [HttpPost, Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost, Route(nameof(Paged))]
        public PagedActionResult<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// OrderPaged differs from Paged only by calling WitOrderPaged; the paging input is the
        /// same posted KeywordPageFilter.
        /// </summary>
        [HttpPost, Route(nameof(OrderPaged))]
        public PagedActionResult<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        [HttpGet, Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query string because Delete is a GET with no body, for example GET
            // api/HM/OperationTaskAnalyzeSafeConfirm/Delete?id=abc.
            return base.WitRealDelete(id);
        }

        [HttpPost, Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM> entity)
        {
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost, Route(nameof(Get))]
        public JsonActionResult<T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM> Get([FromBody] KeywordFilter filter)
        {
            // Unlike Entities, this action wraps a single T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM
            // from WitEntity rather than a list, though it takes the same filter.
            return base.WitEntity(null, filter);
        }
    }
}

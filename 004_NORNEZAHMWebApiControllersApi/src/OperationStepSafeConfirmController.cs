/*
 * Maps HTTP endpoints for T_HM_OPERATION_STEP_SAFE_CONFIRM records onto Wit* methods inherited
 * from AuthorizeApiController, with one call per action and no state or logic of its own. Reads
 * and pages take a keyword filter from the JSON body, deletes take ids from the query string, and
 * updates take entities from the body.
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
    /// 作业步骤-安全确认表
    /// </summary>
    [Route("api/HM/OperationStepSafeConfirm")]
    public class OperationStepSafeConfirmController : AuthorizeApiController<T_HM_OPERATION_STEP_SAFE_CONFIRM>
    {
        /// <summary>
        /// The class route joins the action route, so this endpoint is POST
        /// api/HM/OperationStepSafeConfirm/Entities; renaming the method changes that URL.
        /// </summary>
        [HttpPost, Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP_SAFE_CONFIRM>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }

        [HttpPost, Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP_SAFE_CONFIRM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost, Route(nameof(Paged))]
        public PagedActionResult<T_HM_OPERATION_STEP_SAFE_CONFIRM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost, Route(nameof(OrderPaged))]
        public PagedActionResult<T_HM_OPERATION_STEP_SAFE_CONFIRM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Delete is a GET with no body, so id is read from the query string, for example GET
        /// api/HM/OperationStepSafeConfirm/Delete?id=abc.
        /// </summary>
        [HttpGet, Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_STEP_SAFE_CONFIRM entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_STEP_SAFE_CONFIRM> entity)
        {
            // The null-conditional sends null to WitBantchUpdate when no BatchUpdateModel is
            // bound, instead of throwing here; only the wrapper's Data member is passed on.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost, Route(nameof(Get))]
        public JsonActionResult<T_HM_OPERATION_STEP_SAFE_CONFIRM> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

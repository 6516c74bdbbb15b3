/*
 * Publishes HTTP endpoints for T_FO_JOB_EVENT_FLOW_FILE, with each action a single call into a
 * generic helper of AuthorizeApiController. The body supplies filters, page filters, single
 * entities or batch wrappers, and the query string supplies ids for deletes. The controller keeps
 * no state and adds no validation, so every outcome, including empty results and errors, comes
 * from the base class.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes append to this prefix, so Get is reached at api/FO/JobEventFlowFile/Get.
    /// </summary>
    [Route("api/FO/JobEventFlowFile")]
    public class JobEventFlowFileController : AuthorizeApiController<T_FO_JOB_EVENT_FLOW_FILE>
    {


        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_FLOW_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The null first argument is used by all read actions here, leaving the posted filter
            // as the sole input.
            return base.WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_JOB_EVENT_FLOW_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_JOB_EVENT_FLOW_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_JOB_EVENT_FLOW_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Bound as a GET, Delete reads id from the query string, as in Delete?id=9, not from a
        /// body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_JOB_EVENT_FLOW_FILE entity)
        {
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改呼叫数据节点流转文件数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_JOB_EVENT_FLOW_FILE> entity)
        {
            // With no body or a null body, entity?.Data evaluates to null and is handed on without
            // throwing.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除呼叫数据节点流转文件数据
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The raw ids string from the query goes straight to the helper, which decides how to
            // split it.
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_JOB_EVENT_FLOW_FILE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}

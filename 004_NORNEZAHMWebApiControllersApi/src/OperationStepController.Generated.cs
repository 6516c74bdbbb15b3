/*
 * Serves the standard list, ordered list, paged, single-record, update and delete endpoints for
 * T_HM_OPERATION_STEP records. Each action hands its request body or query value straight to the
 * matching Wit helper of AuthorizeApiController and returns that helper's result unchanged. The
 * query actions pass null as the first argument and the keyword filter as the second.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;


using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{

    /// <summary>
    /// 作业过程流程节点
    /// </summary>
    public partial class OperationStepController  : AuthorizeApiController<T_HM_OPERATION_STEP>
    {
       [HttpPost]
       [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
       [HttpPost]
       [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_STEP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }
       [HttpPost]
       [Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_STEP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
       [HttpPost]
       [Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_STEP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
       /// <summary>
       /// The id arrives on the query string of a GET request and is passed to WitRealDelete as
       /// given.
       /// </summary>
       [HttpGet]
       [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }
       [HttpPost]
       [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_OPERATION_STEP entity)
        {
            return WitUpdate(entity);
        }
       [HttpPost]
       [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_STEP> entity)
        {
            // A missing request body gives null here through the null-conditional operator, so
            // WitBantchUpdate receives null instead of this action throwing.
            return WitBantchUpdate(entity?.Data);
        }
       [HttpGet]
       [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids come as one query-string value and are handed over without any splitting in
            // this action.
            return WitRealBatchDelete(ids);
        }
       [HttpPost]
       [Route("Get")]
        public JsonActionResult<T_HM_OPERATION_STEP> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

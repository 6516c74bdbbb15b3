/*
 * Maps routes under api/HM/EvaluateResultRisk onto the AuthorizeApiController base for
 * T_HM_EVALUATE_RESULT_RISK. Each action only binds its input and returns the result of one base
 * Wit call. List and single-record reads use a KeywordFilter, paged reads use a KeywordPageFilter,
 * and writes and deletes use the entity, a batch wrapper or query-string ids. No fields are
 * declared, so requests share nothing through this class.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/EvaluateResultRisk")]

    public class EvaluateResultRiskController : AuthorizeApiController<T_HM_EVALUATE_RESULT_RISK>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_RISK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values travel inside the KeywordPageFilter body, and the PagedActionResult
            // comes straight from WitPaged.
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT_RISK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_RISK entity)
        {
            return base.WitUpdate(entity);
        }
              
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_RISK> entity)
        {
            // Only Data is unwrapped from the BatchUpdateModel; when the body is null, null is
            // what WitBantchUpdate receives.
            return base.WitBantchUpdate(entity?.Data);
        }


        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as a single query-string value and is passed on unparsed, so its format
            // is whatever WitRealBatchDelete expects.
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RESULT_RISK> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }
    }
}

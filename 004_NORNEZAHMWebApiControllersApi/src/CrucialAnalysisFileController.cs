/*
 * Serves T_HM_CRUCIAL_ANALYSIS_FILE records under api/HM/CrucialAnalysisFile. The nine actions add
 * no logic of their own: each forwards the model-bound filter, entity or id string to the matching
 * method of AuthorizeApiController<T_HM_CRUCIAL_ANALYSIS_FILE> and returns that method's result as
 * it stands. List, paged, single-read and update calls take JSON bodies, while the two delete
 * routes use GET with query-string parameters.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/CrucialAnalysisFile")]
    public class CrucialAnalysisFileController : AuthorizeApiController<T_HM_CRUCIAL_ANALYSIS_FILE>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_CRUCIAL_ANALYSIS_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_CRUCIAL_ANALYSIS_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_CRUCIAL_ANALYSIS_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Uses the same KeywordPageFilter as Paged and differs only in calling WitOrderPaged
        /// instead of WitPaged.
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_CRUCIAL_ANALYSIS_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// With GET binding, the id is taken from the query string, for example Delete?id=abc.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_CRUCIAL_ANALYSIS_FILE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_CRUCIAL_ANALYSIS_FILE> entity)
        {
            // The null-conditional means a null body model reaches the base as null Data rather
            // than failing in this method.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// ids is a single query-string value; any splitting into separate ids is left to
        /// WitRealBatchDelete.
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_CRUCIAL_ANALYSIS_FILE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }

    }
}

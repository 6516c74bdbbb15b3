/*
 * Serves T_HM_ANALYSIS_PERSON records under api/HM/AnalysisPerson. Each of the nine actions passes
 * its bound input straight to a method inherited from AuthorizeApiController<T_HM_ANALYSIS_PERSON>
 * and returns that result unchanged, so filtering, paging, storage and authorization all come from
 * the base class. Most actions read a JSON body, but Delete and BatchDelete are GET routes that
 * take their ids from the query string.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    [Route("api/HM/AnalysisPerson")]
    public class AnalysisPersonController : AuthorizeApiController<T_HM_ANALYSIS_PERSON>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_ANALYSIS_PERSON>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(filter: filter);
        }

        /// <summary>
        /// Takes the same KeywordFilter as Entities; the only difference is that it calls
        /// WitOrderEntities.
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_ANALYSIS_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(filter: filter);
        }

        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_ANALYSIS_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(pageFilter: pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_ANALYSIS_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// Because this is bound to GET, the id comes from the query string rather than a request
        /// body.
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_ANALYSIS_PERSON entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_ANALYSIS_PERSON> entity)
        {
            // If the bound model is null, ?. passes null to WitBantchUpdate instead of throwing
            // here; otherwise only its Data is forwarded.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// This is a POST so the KeywordFilter can be sent as a JSON body even though it only reads
        /// one entity.
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_ANALYSIS_PERSON> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(filter: filter);
        }

    }
}

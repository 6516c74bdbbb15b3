/*
 * Provides the standard api/BI/DepartmentMonthRun endpoints for T_BI_DEPARTMENT_MONTH_RUN, which
 * is imported from the SC.BI entity namespace rather than BI. Each action forwards its bound
 * argument to an inherited Wit* helper of AuthorizeApiController and returns the result unchanged.
 * The class adds no state or checks of its own.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.BI;
using System.Linq.Expressions;
using AutoMapper;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/BI/DepartmentMonthRun")]
    public class DepartmentMonthRunController : AuthorizeApiController<T_BI_DEPARTMENT_MONTH_RUN>
    {

        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_DEPARTMENT_MONTH_RUN>> Entities([FromBody]KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_DEPARTMENT_MONTH_RUN>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_DEPARTMENT_MONTH_RUN> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // Sends the posted KeywordPageFilter on with null as the first argument, leaving
            // paging to the helper.
            return this.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_DEPARTMENT_MONTH_RUN> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query string. If it is left out, null is forwarded.
            return this.WitRealDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_DEPARTMENT_MONTH_RUN entity)
        {
            return this.WitUpdate(entity);
        }
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_BI_DEPARTMENT_MONTH_RUN> entity)
        {
            // The null-conditional on entity lets an empty POST reach the helper as null.
            return this.WitBantchUpdate(entity?.Data);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Accepts several keys in the single ids query value, for example BatchDelete?ids=....
            return this.WitRealBatchDelete(ids);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_DEPARTMENT_MONTH_RUN> Get([FromBody]KeywordFilter filter)
        {
            // Posts a filter and returns one entity, as opposed to the IEnumerable returned by
            // Entities.
            return this.WitEntity(null, filter);
        }
    }
}

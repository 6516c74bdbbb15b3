/*
 * Exposes HTTP endpoints for T_FO_PRE_OPER_SCH_FILE records, with every action delegating straight
 * to an inherited AuthorizeApiController method typed to that entity. Filtered lists, ordered
 * lists, pages and single records are fetched by POSTing a KeywordFilter or KeywordPageFilter
 * body. Updates take the entity or a BatchUpdateModel wrapper from the body, and deletes take ids
 * from the request. Nothing is cached between calls.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;


namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes are appended to this prefix, giving for example api/FO/PreOperSchFile/Paged.
    /// </summary>
    [Route("api/FO/PreOperSchFile")]
    public class PreOperSchFileController : AuthorizeApiController<T_FO_PRE_OPER_SCH_FILE>
    {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_OPER_SCH_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities<T_FO_PRE_OPER_SCH_FILE>(null,filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_OPER_SCH_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities<T_FO_PRE_OPER_SCH_FILE>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged<T_FO_PRE_OPER_SCH_FILE>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged<T_FO_PRE_OPER_SCH_FILE>(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);

        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_PRE_OPER_SCH_FILE entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_PRE_OPER_SCH_FILE> entity)
        {
            // Only the Data member of the wrapper reaches the base method, and a body that binds
            // to null yields null rather than an exception here.
            return base.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_PRE_OPER_SCH_FILE> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity<T_FO_PRE_OPER_SCH_FILE>(null, filter);
        }

    }
}

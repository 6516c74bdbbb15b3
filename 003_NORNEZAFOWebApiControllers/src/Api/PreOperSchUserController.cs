/*
 * Exposes HTTP endpoints for T_FO_PRE_OPER_SCH_USER records, each of which passes its input
 * unchanged to an inherited AuthorizeApiController method. Read actions take their filter from a
 * JSON body and return either a list, a page or one entity. Write actions take an entity, a batch
 * wrapper, or ids read from the request. The controller keeps no fields, so each call stands
 * alone.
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
    /// Every action route sits under this prefix, e.g. api/FO/PreOperSchUser/Update.
    /// </summary>
    [Route("api/FO/PreOperSchUser")]
    public class PreOperSchUserController : AuthorizeApiController<T_FO_PRE_OPER_SCH_USER>
    {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_OPER_SCH_USER>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities<T_FO_PRE_OPER_SCH_USER>(null,filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_PRE_OPER_SCH_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities<T_FO_PRE_OPER_SCH_USER>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged<T_FO_PRE_OPER_SCH_USER>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged<T_FO_PRE_OPER_SCH_USER>(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);

        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_PRE_OPER_SCH_USER entity)
        {
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_PRE_OPER_SCH_USER> entity)
        {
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
        public JsonActionResult<T_FO_PRE_OPER_SCH_USER> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity<T_FO_PRE_OPER_SCH_USER>(null, filter);
        }

    }
}

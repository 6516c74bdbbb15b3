/*
 * Maps HTTP calls under api/FO/LabourSupply for T_FO_LABOUR_SUPPLY entities onto inherited
 * handlers of AuthorizeApiController. Each action makes one base call and returns its result
 * directly, with nothing stored between requests. POST actions read a filter, page filter, entity
 * or batch model from JSON. The two deletes are GETs that take a string id or ids.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;


namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// For example, the Get action below is reached with POST api/FO/LabourSupply/Get.
    /// </summary>
    [Route("api/FO/LabourSupply")]
    public class LabourSupplyController : AuthorizeApiController<T_FO_LABOUR_SUPPLY>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_LABOUR_SUPPLY>> Entities([FromBody] KeywordFilter filter)
        {
            // The keyword filter is forwarded unchanged with a null first argument, so any
            // filtering logic lives in WitEntities.
            return base.WitEntities(null, filter);
        }


        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_LABOUR_SUPPLY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_LABOUR_SUPPLY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_LABOUR_SUPPLY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same input and output types as Paged but routed to WitOrderPaged.
            return base.WitOrderPaged(null, pageFilter);
        }



        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_LABOUR_SUPPLY entity)
        {
            // The posted entity goes to WitUpdate as bound, with no checks made in this
            // controller.
            return base.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_LABOUR_SUPPLY> entity)
        {
            // The `?.` guard turns a missing body into a null argument for WitBantchUpdate.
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
        public JsonActionResult<T_FO_LABOUR_SUPPLY> Get([FromBody] KeywordFilter filter)
        {
            // The single record comes from WitEntity using the body filter, not an id.
            return base.WitEntity(null, filter);
        }
    }
}

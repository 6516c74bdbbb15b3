/*
 * Publishes T_FM_ENUMS records under api/FM/Enums by delegating every action to an inherited Wit*
 * helper of AuthorizeApiController<T_FM_ENUMS>. It adds no validation or mapping, so responses and
 * persistence follow the base class. The action set matches the sibling department controllers
 * route for route.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper.Internal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 通用枚举表 Controller
    /// </summary>
    [Route("api/FM/Enums")]
    public class EnumsController : AuthorizeApiController<T_FM_ENUMS>
    {
        /// <summary>
        /// POST api/FM/Enums/Entities binds a KeywordFilter from the body and returns a
        /// JSON-wrapped collection of T_FM_ENUMS.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ENUMS>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ENUMS>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ENUMS> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ENUMS> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is bound from the request URL and passed to WitRealDelete untouched, for
            // example Delete?id=abc.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ENUMS entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_ENUMS> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ENUMS> Get([FromBody] KeywordFilter filter)
        {
            // Single-record lookup: WitEntity receives null plus the client's filter and returns
            // one T_FM_ENUMS inside a JsonActionResult.
            return WitEntity(null, filter);
        }
    }
}

/*
 * Provides the same thin set of list, paged, single-get, update and delete endpoints for
 * T_FM_DEPARTMENT_SCHEDULING under api/FM/DepartmentScheduling. Every action is one call into an
 * inherited Wit* helper on AuthorizeApiController<T_FM_DEPARTMENT_SCHEDULING>. Filtering,
 * ordering, paging and persistence rules therefore come from that base class.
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
    /// 部门排班表 Controller
    /// </summary>
    [Route("api/FM/DepartmentScheduling")]
    public class DepartmentSchedulingController : AuthorizeApiController<T_FM_DEPARTMENT_SCHEDULING>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_SCHEDULING>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_SCHEDULING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Paged and OrderPaged accept the same KeywordPageFilter body and differ only in which
        /// inherited helper receives it: WitPaged here, WitOrderPaged below.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_SCHEDULING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_SCHEDULING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_SCHEDULING entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_SCHEDULING> entity)
        {
            // If the posted BatchUpdateModel is null, entity?.Data evaluates to null, and
            // WitBantchUpdate decides how to respond.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one string and is passed to WitRealBatchDelete as is; this action
            // neither splits nor validates it.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_SCHEDULING> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter body shape as Entities but calls WitEntity, whose result
            // type is a single T_FM_DEPARTMENT_SCHEDULING rather than a collection.
            return WitEntity(null, filter);
        }
    }
}

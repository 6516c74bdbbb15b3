/*
 * Exposes HTTP endpoints for T_FM_DEPARTMENT_SAFEUSER records under api/FM/DepartmentSafeuser.
 * Each action forwards its bound input directly to a helper inherited from
 * AuthorizeApiController<T_FM_DEPARTMENT_SAFEUSER>. The controller holds no state and adds no
 * logic, so querying, paging, updating and deleting all happen in the base class.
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
    /// 部门安监人员 Controller
    /// </summary>
    [Route("api/FM/DepartmentSafeuser")]
    public class DepartmentSafeuserController : AuthorizeApiController<T_FM_DEPARTMENT_SAFEUSER>
    {
        /// <summary>
        /// Attribute routing joins the class and action templates, so this action answers POST
        /// api/FM/DepartmentSafeuser/Entities with a KeywordFilter read from the JSON body.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_SAFEUSER>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null and the filter is passed through unchanged, so this
            // controller adds no criteria of its own.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_SAFEUSER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_SAFEUSER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_SAFEUSER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // As a simple-type parameter on a GET action, id comes from model binding, usually the
            // query string (for example Delete?id=abc), and goes to WitRealDelete unchanged.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_SAFEUSER entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_SAFEUSER> entity)
        {
            // The null-conditional access hands null to WitBantchUpdate when the bound model is
            // null, rather than throwing a NullReferenceException here.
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
        public JsonActionResult<T_FM_DEPARTMENT_SAFEUSER> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

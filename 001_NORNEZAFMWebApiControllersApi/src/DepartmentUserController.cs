/*
 * Routes requests under api/FM/DepartmentUser to CRUD helpers inherited from
 * AuthorizeApiController<T_FM_DEPARTMENT_USER>, for the T_FM_DEPARTMENT_USER entity. Each action
 * only binds its input and returns the helper's result, so the class keeps no state and imposes no
 * call order. Reads and writes use POST with JSON bodies, and deletes use GET with identifiers in
 * the URL.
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
    /// 部门人员、车辆等绑定 Controller
    /// </summary>
    [Route("api/FM/DepartmentUser")]
    public class DepartmentUserController : AuthorizeApiController<T_FM_DEPARTMENT_USER>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // Returns the helper's JsonActionResult directly; with null as the first argument,
            // only the client's KeywordFilter shapes the query from this side.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_USER entity)
        {
            // The whole entity is bound from the JSON body and passed to WitUpdate; no fields are
            // checked or filled in here before the call.
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_USER> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Batch deletion also uses GET; the ids string is forwarded unchanged to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_DEPARTMENT_USER> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

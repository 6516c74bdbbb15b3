/*
 * Serves T_FM_DEPARTMENT_SCHEDULING_DETAIL rows under api/FM/DepartmentSchedulingDetail through
 * ten routed actions, each delegating to an inherited helper of
 * AuthorizeApiController<T_FM_DEPARTMENT_SCHEDULING_DETAIL>. Request bodies are bound from JSON
 * for POST actions, while the GET delete actions bind plain string identifiers. Because no
 * per-entity logic appears here, changing endpoint behavior means changing the shared base
 * helpers.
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
    /// 部门排班表明细 Controller
    /// </summary>
    [Route("api/FM/DepartmentSchedulingDetail")]
    public class DepartmentSchedulingDetailController : AuthorizeApiController<T_FM_DEPARTMENT_SCHEDULING_DETAIL>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_SCHEDULING_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// Same input as Entities, but routed to WitOrderEntities. Callers pick the variant by URL,
        /// api/FM/DepartmentSchedulingDetail/OrderEntities.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_DEPARTMENT_SCHEDULING_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_DEPARTMENT_SCHEDULING_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_DEPARTMENT_SCHEDULING_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete is exposed on HTTP GET, so the identifier travels in the request URL rather
            // than a body. It is passed to WitRealDelete without any checks here.
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_DEPARTMENT_SCHEDULING_DETAIL entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_DEPARTMENT_SCHEDULING_DETAIL> entity)
        {
            // Only the Data member of the posted BatchUpdateModel is forwarded. When the model
            // itself is null, the ?. operator yields null instead of faulting in this method.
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
        public JsonActionResult<T_FM_DEPARTMENT_SCHEDULING_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}

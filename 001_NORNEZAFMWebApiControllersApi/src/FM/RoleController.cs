/*
 * Serves role records over HTTP under api/FM/Role; every action hands its request straight to an
 * inherited base-controller helper and returns that helper's result unchanged.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/Role")]
    public partial class RoleController : NORNEZA.Utility.AuthorizeApiController<T_FM_ROLE>
    {
        /// <summary>
        /// ASP.NET Core supplies the role service through dependency injection when it creates the
        /// controller for a request.
        /// </summary>
        public RoleController(IFMRoleService roleService)
        {
            RoleService = roleService;
        }

        private IFMRoleService RoleService { get; set; }

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter is bound from the JSON request body, as with the other POST actions here.
            return base.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ROLE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ROLE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route template has no id segment, so id binds from the query string, e.g.
            // api/FM/Role/Delete?id=5.
            return base.WitRealDelete(id);
        }
    }
}

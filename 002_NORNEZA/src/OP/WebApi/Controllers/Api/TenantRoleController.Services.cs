/*
 * Holds the menu and tenant-authorization services that TenantRoleController works through, taken
 * from its constructor arguments and kept in readonly fields, so they cannot be swapped after
 * construction.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.IServices.API;
using NORNEZA.BaseData.Services.IService.OP;
using NORNEZA.Utility;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 租户角色控制器：所用的服务
    /// </summary>
    public partial class TenantRoleController : AuthorizeApiController<T_OP_TENANT>
    {
        private readonly IMenuServiceContract _serMenu;
        private readonly ITenantAuthService _serTenantAuth;

        public TenantRoleController(IMenuServiceContract serMenu, ITenantAuthService serTenantAuth)
        {
            _serMenu = serMenu;
            _serTenantAuth = serTenantAuth;
        }
    }
}

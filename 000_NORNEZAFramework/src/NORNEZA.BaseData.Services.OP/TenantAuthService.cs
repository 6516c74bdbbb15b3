/*
 * Returns every row of type T whose ORG_ID equals the tenant ID. The organization rule is ignored,
 * so the lookup is not limited to the caller's own organization.
 */
using NORNEZA.BaseData.Services.IService.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.OP
{
    /// <summary>
    /// 租户授权：授给租户的数据是请求的库中机构为该租户的行
    /// </summary>
    public class TenantAuthService : DomainServiceBase, ITenantAuthService
    {
        public List<T> GetSubMenus<T>(Guid tenantId) where T : MesEntityBase, new()
            => CommonService.GetEntities<T>(x => x.ORG_ID == tenantId, new BaseFilter { IgnoreOrgRule = true }, true).ToList();
    }
}

/*
 * Tenant lookups over organizations. A tenant is any organization with a non-empty TENANT_CODE,
 * and a main tenant is one without a parent.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.API;

namespace NORNEZA.BaseData.Services.API
{
    /// <summary>
    /// 机构服务
    /// </summary>
    public class OrganizationServiceContract : EntityServiceContract, IOrganizationServiceContract
    {
        public IEnumerable<T_FM_ORGANIZATION> GetTenants()
            => GetEntities<T_FM_ORGANIZATION>(x => x.TENANT_CODE != null && x.TENANT_CODE != "");

        /// <summary>
        /// Filters in memory after GetTenants has loaded every tenant.
        /// </summary>
        public IEnumerable<T_FM_ORGANIZATION> GetMainTenant()
            => GetTenants().Where(x => !x.PARENT_ID.HasValue);
    }
}

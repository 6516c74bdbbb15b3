using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.IServices.API
{
    /// <summary>
    /// 机构服务
    /// </summary>
    public interface IOrganizationServiceContract
    {
        /// <summary>
        /// 租户的机构（带租户编码的机构）
        /// </summary>
        IEnumerable<T_FM_ORGANIZATION> GetTenants();

        /// <summary>
        /// 总机构（无上级的租户机构）
        /// </summary>
        IEnumerable<T_FM_ORGANIZATION> GetMainTenant();
    }
}

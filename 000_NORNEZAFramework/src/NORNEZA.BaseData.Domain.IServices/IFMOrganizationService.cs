using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 组织服务
    /// </summary>
    public interface IFMOrganizationService : IDomainService
    {
        /// <summary>
        /// 刷新组织缓存
        /// </summary>
        void SetOrgCache();
    }
}

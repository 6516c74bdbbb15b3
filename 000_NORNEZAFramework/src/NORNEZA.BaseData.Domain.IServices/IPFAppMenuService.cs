using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// APP菜单服务
    /// </summary>
    public interface IPFAppMenuService : IDomainService
    {
    }
}

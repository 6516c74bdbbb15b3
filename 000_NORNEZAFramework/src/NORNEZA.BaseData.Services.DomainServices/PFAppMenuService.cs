using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// APP菜单服务
    /// </summary>
    public class PFAppMenuService : DomainServiceBase, IPFAppMenuService
    {
    }
}

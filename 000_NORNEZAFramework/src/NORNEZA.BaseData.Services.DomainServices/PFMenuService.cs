using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 菜单服务
    /// </summary>
    public class PFMenuService : DomainServiceBase, IPFMenuService
    {
    }
}

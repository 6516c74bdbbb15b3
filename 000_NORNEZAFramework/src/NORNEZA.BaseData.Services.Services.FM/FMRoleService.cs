using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 角色服务
    /// </summary>
    public class FMRoleService : DomainServiceBase, IFMRoleService
    {
    }
}

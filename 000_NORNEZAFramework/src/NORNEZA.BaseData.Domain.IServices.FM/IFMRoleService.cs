using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 角色服务
    /// </summary>
    public interface IFMRoleService : IDomainService
    {
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public interface IFMUserService : IDomainService
    {
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public interface IFMUserService : IDomainService
    {
        /// <summary>
        /// 当前用户的生产单元；userId 为空时取当前用户
        /// </summary>
        List<int> GetMineType(Guid? userId);
    }
}

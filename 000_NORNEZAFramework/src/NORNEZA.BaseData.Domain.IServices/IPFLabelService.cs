using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 标签服务
    /// </summary>
    public interface IPFLabelService : IDomainService
    {
    }
}

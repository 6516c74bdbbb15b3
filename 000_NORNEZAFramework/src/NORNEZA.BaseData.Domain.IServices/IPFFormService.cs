using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 表单服务
    /// </summary>
    public interface IPFFormService : IDomainService
    {
    }
}

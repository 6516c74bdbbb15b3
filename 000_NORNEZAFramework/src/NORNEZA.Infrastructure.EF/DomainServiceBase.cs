using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 领域服务基类
    /// </summary>
    public class DomainServiceBase : IDomainService
    {
    }
}

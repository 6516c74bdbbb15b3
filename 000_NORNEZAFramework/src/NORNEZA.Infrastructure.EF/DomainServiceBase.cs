using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 领域服务基类
    /// </summary>
    public class DomainServiceBase : IDomainService
    {
        /// <summary>
        /// 通用服务（当前租户库）
        /// </summary>
        protected ICommonService CommonService => NORNEZA.Infrastructure.Api.ServiceLocator.Instance.GetService<ICommonService>();
    }
}

using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 领域服务基类
    /// </summary>
    public class DomainServiceBase : IDomainService
    {
        /// <summary>
        /// 当前请求的通用服务（与控制器共用一个工作单元）
        /// </summary>
        protected ICommonService CommonService => ServiceLocator.Instance.GetService<ICommonService>();
    }
}

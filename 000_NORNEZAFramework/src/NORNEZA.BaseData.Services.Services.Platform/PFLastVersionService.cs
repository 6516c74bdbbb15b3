using NORNEZA.BaseData.Domain.IServices.Platform;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.Platform
{
    /// <summary>
    /// 最新版本服务
    /// </summary>
    public class PFLastVersionService : DomainServiceBase, IPFLastVersionService
    {
    }
}

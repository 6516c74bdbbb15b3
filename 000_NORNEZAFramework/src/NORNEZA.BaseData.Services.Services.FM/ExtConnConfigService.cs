using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 外部连接配置服务
    /// </summary>
    public class ExtConnConfigService : DomainServiceBase, IExtConnConfigService
    {
    }
}

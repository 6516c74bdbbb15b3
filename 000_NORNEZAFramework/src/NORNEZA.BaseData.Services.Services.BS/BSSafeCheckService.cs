using NORNEZA.BaseData.Domain.IServices.BS;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.BS
{
    /// <summary>
    /// 安全检查服务
    /// </summary>
    public class BSSafeCheckService : DomainServiceBase, IBSSafeCheckService
    {
    }
}

using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 编码规则流水服务
    /// </summary>
    public class PFCodeRuleSerialService : DomainServiceBase, IPFCodeRuleSerialService
    {
    }
}

using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 编码规则服务
    /// </summary>
    public class PFCodeRuleService : DomainServiceBase, IPFCodeRuleService
    {
    }
}

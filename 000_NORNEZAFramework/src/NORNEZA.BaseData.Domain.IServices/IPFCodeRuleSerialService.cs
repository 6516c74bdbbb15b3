using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 编码规则流水服务
    /// </summary>
    public interface IPFCodeRuleSerialService : IDomainService
    {
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 编码规则服务
    /// </summary>
    public interface IPFCodeRuleService : IDomainService
    {
        /// <summary>
        /// 按编码类型生成 Count 个编码，以逗号分隔
        /// </summary>
        string NewGenSerial(SystemCodeFilter filter);
    }
}

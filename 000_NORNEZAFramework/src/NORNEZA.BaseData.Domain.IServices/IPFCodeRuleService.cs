using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 编码规则服务
    /// </summary>
    public interface IPFCodeRuleService : IDomainService
    {
        /// <summary>
        /// 生成 filter.Count 个编码，以逗号分隔
        /// </summary>
        string NewGenSerial(SystemCodeFilter filter);
    }
}

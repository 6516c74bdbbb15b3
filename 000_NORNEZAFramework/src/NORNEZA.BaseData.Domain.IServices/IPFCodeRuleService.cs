using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 编码规则服务
    /// </summary>
    public interface IPFCodeRuleService : IDomainService
    {
        /// <summary>
        /// 取 Count 个该编码类型的空闲流水号（置为预占用），以逗号连接
        /// </summary>
        string NewGenSerial(SystemCodeFilter filter);
    }
}

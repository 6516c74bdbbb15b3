using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 编码规则流水服务
    /// </summary>
    public interface IPFCodeRuleSerialService : IDomainService
    {
        /// <summary>
        /// 为所有编码规则预生成当天的流水号
        /// </summary>
        bool RunBatch();

        /// <summary>
        /// 为组织（filter.OrgId）的编码规则各预生成 Keyword 个流水号
        /// </summary>
        bool GenSerial(KeywordFilter filter);

        /// <summary>
        /// 清除往日未占用的流水号
        /// </summary>
        void SerialCheck();
    }
}

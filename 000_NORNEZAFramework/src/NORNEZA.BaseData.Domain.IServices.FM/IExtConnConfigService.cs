using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 外部连接配置服务
    /// </summary>
    public interface IExtConnConfigService : IDomainService
    {
        /// <summary>
        /// 组织的外部连接配置（按编号）的参数：参数名 → 参数值；无该配置时为 null
        /// </summary>
        Dictionary<string, string> GetConfigParam(Guid orgId, string code);
    }
}

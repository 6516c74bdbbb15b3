using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 表单服务
    /// </summary>
    public class PFFormService : DomainServiceBase, IPFFormService
    {
        /// <summary>
        /// 模块，按编号顺序
        /// </summary>
        private static readonly string[] Modules = { "PF", "FM", "OP", "LG", "FO", "HM", "SC", "BI", "BS", "SE", "PE", "BD" };

        public int GetModelTypeByName(string entityName)
        {
            var parts = (entityName ?? string.Empty).Split('_');
            return parts.Length > 2 ? Array.IndexOf(Modules, parts[1]) + 1 : 0;
        }

        /// <summary>
        /// Redis 中各种配置的版本号：键 FormConfigVersion_种类，值为改动次数；客户端据此判断缓存的配置是否过期
        /// </summary>
        public void CreateFormConfigVersion(PFFormConfigVersionEnum configType, string ids)
        {
            CsRedisManager.GetClient().IncrBy("FormConfigVersion_" + configType);
        }
    }
}

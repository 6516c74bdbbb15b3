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
    }
}

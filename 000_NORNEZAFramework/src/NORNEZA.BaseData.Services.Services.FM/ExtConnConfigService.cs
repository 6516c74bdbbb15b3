/*
 * Reads an external connection configuration by CODE within one organization, loading its
 * Nav_Details in the same query. It flattens the detail rows into a NAME-to-VALUE parameter
 * dictionary.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 外部连接配置服务：配置（T_FM_EXT_CONN_CONFIG，按 CODE）的明细为其参数（NAME → VALUE）
    /// </summary>
    public class ExtConnConfigService : DomainServiceBase, IExtConnConfigService
    {
        private readonly ICommonService commonService;

        public ExtConnConfigService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public Dictionary<string, string> GetConfigParam(Guid orgId, string code)
        {
            var config = commonService.GetEntity<T_FM_EXT_CONN_CONFIG>(t => t.CODE == code, new BaseFilter(orgId), "Nav_Details");
            if (config == null)
                return null;
            // Deleted rows and rows without a NAME are dropped. When NAME repeats, the first row's
            // VALUE wins. A missing config returns null, while a config with no usable details
            // returns an empty dictionary.
            return (config.Nav_Details ?? new List<T_FM_EXT_CONN_CONFIG_DETAIL>()).Where(t => !t.IS_DELETED && !string.IsNullOrEmpty(t.NAME))
                .GroupBy(t => t.NAME).ToDictionary(g => g.Key, g => g.First().VALUE);
        }
    }
}

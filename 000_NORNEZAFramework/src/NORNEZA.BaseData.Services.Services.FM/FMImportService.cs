using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 导入服务
    /// </summary>
    public class FMImportService : DomainServiceBase, IFMImportService
    {
        private readonly ICommonService commonService;

        public FMImportService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// 启用的配置；不存在时报错
        /// </summary>
        public ImportConfigModel GetImportConfig(Guid orgId, string importNO)
        {
            var filter = new BaseFilter(orgId);
            var config = commonService.GetEntity<T_FM_IMPORT_CONFIG>(t => t.CODE == importNO && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable, filter);
            if (config == null)
                throw new BusinessException("导入配置不存在：" + importNO);
            var details = commonService.GetEntities<T_FM_IMPORT_CONFIG_DETAIL>(t => t.IMPORT_CONFIG_ID == config.ID, filter, false, nameof(T_FM_IMPORT_CONFIG_DETAIL.Nav_Fields))
                .OrderBy(t => t.NUM).ToList();
            return new ImportConfigModel { ImportConfig = config, Details = details };
        }
    }
}

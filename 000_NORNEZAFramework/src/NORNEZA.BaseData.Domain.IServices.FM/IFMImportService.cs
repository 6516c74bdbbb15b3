using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 导入服务
    /// </summary>
    public interface IFMImportService : IDomainService
    {
        /// <summary>
        /// 组织 orgId 中编号为 importNO 的导入配置，及其明细与字段
        /// </summary>
        ImportConfigModel GetImportConfig(Guid orgId, string importNO);
    }
}

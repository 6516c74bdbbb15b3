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

        /// <summary>
        /// 按导入配置读取 Excel：每个明细（按 NUM）读一个工作表（START_ROW 起为数据），列 COLUMN_INDEX 写入实体
        /// ENTITY_NAME 的字段 FIELD_NAME；isUpdate 时保存（delFlag 时先删去组织中该实体的原有数据）
        /// </summary>
        ImportDataModel GetImortData(Guid orgId, string importNO, string filePath, bool isUpdate, bool delFlag);

        /// <summary>
        /// 导入模板：按配置（config 的 OrgId、Keyword 为配置编号）生成 Excel，每个明细一个工作表、字段为表头；返回其在文件目录中的路径
        /// </summary>
        dynamic DownLoadFile(dynamic config);
    }
}

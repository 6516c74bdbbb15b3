using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.EX
{
    /// <summary>
    /// 实体操作服务
    /// </summary>
    public interface IEntityOperateService : IDomainService
    {
        /// <summary>
        /// 查询表单主表（mainTableName 为空时取表单的 TABLE_NAME）的字段，及 expandFields 导航的字段
        /// </summary>
        IEnumerable<EntityFieldByQueryFieldModel> GetEntityFieldsByQueryFormId(Guid formId, string code, string mainTableName, string userId, List<string> expandFields, KeywordFilter filter);

        /// <summary>
        /// 实体 tableName 的字段，及 expandFields 导航的字段
        /// </summary>
        IEnumerable<EntityFieldByQueryFieldModel> GetEntityFieldsByTableName(string userId, string tableName, string code, List<string> expandFields);

        /// <summary>
        /// 按名称初始化表单配置：按实体生成，或从来源组织复制（名称含 contains、不含 notContains 的）
        /// </summary>
        void InitFormConfigByName(Guid orgId, string srcOrgCode, Guid? srcOrgId, PFInitFormConfigTypeEnum initType, Guid? destOrgId, string contains, string notContains, bool withEdit);
    }
}

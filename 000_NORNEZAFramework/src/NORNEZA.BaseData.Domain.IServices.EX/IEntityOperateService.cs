using NORNEZA.BaseData.Domain.ApiModel;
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
    }
}

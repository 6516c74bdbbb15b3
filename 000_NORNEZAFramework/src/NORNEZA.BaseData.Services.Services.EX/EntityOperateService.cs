using System.Reflection;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.EX
{
    /// <summary>
    /// 实体操作服务：由实体类型列出可查询的字段
    /// </summary>
    public class EntityOperateService : DomainServiceBase, IEntityOperateService
    {
        private readonly ICommonService commonService;

        public EntityOperateService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public IEnumerable<EntityFieldByQueryFieldModel> GetEntityFieldsByQueryFormId(Guid formId, string code, string mainTableName, string userId, List<string> expandFields, KeywordFilter filter)
        {
            if (string.IsNullOrEmpty(mainTableName))
            {
                var form = commonService.GetEntity<T_PF_FORM>(t => t.ID == formId, null);
                if (form == null)
                    throw new BusinessException("无效表单");
                mainTableName = form.TABLE_NAME;
            }
            return GetEntityFieldsByTableName(userId, mainTableName, code, expandFields);
        }

        /// <summary>
        /// 主表的值字段，再加各导航（如 Nav_User 或 Nav_Order.Nav_User）实体的值字段；未知实体报错
        /// </summary>
        public IEnumerable<EntityFieldByQueryFieldModel> GetEntityFieldsByTableName(string userId, string tableName, string code, List<string> expandFields)
        {
            var type = EfDbContext.EntityTypes.FirstOrDefault(t => t.Name == tableName);
            if (type == null)
                throw new BusinessException("无效实体：" + tableName);
            var fields = Fields(type, string.Empty, code).ToList();
            foreach (var path in expandFields ?? new List<string>())
            {
                var navType = type;
                foreach (var name in path.Split('.', StringSplitOptions.RemoveEmptyEntries))
                    navType = navType?.GetProperty(name)?.PropertyType;
                if (navType != null && EfDbContext.EntityTypes.Contains(navType))
                    fields.AddRange(Fields(navType, path + ".", code));
            }
            return fields;
        }

        private static IEnumerable<EntityFieldByQueryFieldModel> Fields(Type type, string prefix, string code)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var dataType = DataType(property.PropertyType);
                if (dataType == null || property.GetCustomAttribute<System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute>() != null)
                    continue;
                var valueType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                yield return new EntityFieldByQueryFieldModel
                {
                    FIELD_NAME = property.Name,
                    QUERY_NAME = prefix + property.Name,
                    DATA_TYPE = dataType.Value,
                    ENUM_NAME = valueType.IsEnum ? valueType.Name : null,
                    CODE = code,
                };
            }
        }

        private static int? DataType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum) return 3;
            if (type == typeof(string)) return 0;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)) return 1;
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) return 2;
            if (type == typeof(DateTime)) return 4;
            if (type == typeof(bool)) return 5;
            if (type == typeof(Guid)) return 6;
            return null;
        }
    }
}

/*
 * Reflects over the assembly that holds MesEntityBase to describe enums and entities. Enum lookups
 * go through FindEnum, which matches a simple name among public enums in namespaces starting with
 * NORNEZA, and Label, which prefers a member's Description attribute over its name. Entity lookups
 * find a non-abstract MesEntityBase type by name and list its scalar properties with a code from
 * ControlType.
 */
using System.ComponentModel;
using System.Reflection;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Http;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 数据辅助：枚举
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// 程序中的枚举类型（项目自己的命名空间）
        /// </summary>
        public static IEnumerable<Type> EnumTypes => typeof(MesEntityBase).Assembly.GetTypes()
            .Where(t => t.IsEnum && t.IsPublic && t.Namespace != null && t.Namespace.StartsWith("NORNEZA"));

        /// <summary>
        /// Matches the simple name only, so the first of two same-named enums in different
        /// namespaces wins; the assembly is scanned again on every call.
        /// </summary>
        private static Type FindEnum(string name) => EnumTypes.FirstOrDefault(t => t.Name == name);

        private static string Label(Type enumType, string name)
        {
            var attr = enumType.GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
            return attr?.Description ?? name;
        }

        /// <summary>
        /// 枚举名称对应的取值串：值:名称，以逗号分隔；未知枚举为 null
        /// </summary>
        public static string EnumToString(this string name)
        {
            var type = FindEnum(name);
            if (type == null)
                return null;
            // Members come in Enum.GetNames order; an enum with A = 10 described "x" and
            // undescribed B = 20 gives "10:x,20:B". Convert.ToInt32 throws OverflowException for a
            // value outside the int range.
            return string.Join(",", Enum.GetNames(type).Select(n => Convert.ToInt32(Enum.Parse(type, n)) + ":" + Label(type, n)));
        }

        /// <summary>
        /// 枚举的整数值
        /// </summary>
        public static int GetInt(Enum value) => Convert.ToInt32(value);


        /// <summary>
        /// 请求的客户端类型：请求头 RequestType 的整数值（2 为移动端），无则为 0
        /// </summary>
        public static int GetRequestType(IHeaderDictionary headers)
        {
            // A missing header, a null header collection or a non-numeric value all leave type at
            // 0, because TryParse sets it to 0 on failure.
            int.TryParse(headers?["RequestType"].ToString(), out var type);
            return type;
        }


        /// <summary>
        /// 枚举名称对应的键值；未知枚举为空列表
        /// </summary>
        public static List<EnumsResult> GetEnum(string name)
        {
            var type = FindEnum(name);
            if (type == null)
                return new List<EnumsResult>();
            // ID is the member's numeric value and NAME its Description text or, without one, the
            // member name.
            return Enum.GetNames(type).Select(n => new EnumsResult { NAME = Label(type, n), ID = Convert.ToInt32(Enum.Parse(type, n)) }).ToList();
        }


        /// <summary>
        /// 所有枚举及其选项
        /// </summary>
        public static IEnumerable<EnumInfo> GetAllEnums()
        {
            return EnumTypes.OrderBy(t => t.Name).Select(type =>
            {
                var info = new EnumInfo { EnumName = type.Name };
                var index = 0;
                foreach (var n in Enum.GetNames(type))
                    info.options.Add(new EnumDetailInfo { label = Label(type, n), value = Convert.ToInt32(Enum.Parse(type, n)), sortIndex = index++ });
                return info;
            }).ToList();
        }


        /// <summary>
        /// 实体名称对应的实体类型；无则为 null
        /// </summary>
        public static Type GetTypeByEntityName(string name)
            => typeof(MesEntityBase).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(MesEntityBase).IsAssignableFrom(t) && !t.IsAbstract);

        /// <summary>
        /// 实体（按名称）的值字段：导航与集合除外；未知实体为空列表
        /// </summary>
        public static List<EntityFieldInfo> EntityFieldList(string entityName)
        {
            var type = GetTypeByEntityName(entityName);
            var fields = new List<EntityFieldInfo>();
            if (type == null)
                return fields;
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Nullable types are unwrapped, so int? and int both get control type 1 and
                // TypeName Int32.
                var valueType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                var controlType = ControlType(valueType);
                // Properties whose type has no control code, such as navigations, collections or
                // other structs, are left out.
                if (controlType < 0)
                    continue;
                // Properties inherited from a base class are not default; IsCopy is true only for
                // default fields other than CODE.
                var isDefault = property.DeclaringType == type;
                fields.Add(new EntityFieldInfo
                {
                    FileName = property.Name,
                    Description = property.GetCustomAttribute<DescriptionAttribute>()?.Description ?? property.Name,
                    EnumName = valueType.IsEnum ? valueType.Name : null,
                    TypeName = valueType.Name,
                    ControlType = controlType,
                    IsRequired = property.GetCustomAttribute<System.ComponentModel.DataAnnotations.RequiredAttribute>() != null,
                    IsDefault = isDefault,
                    IsCustom = property.GetCustomAttribute<System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute>() != null,
                    IsCopy = isDefault && property.Name != "CODE",
                });
            }
            return fields;
        }

        private static int ControlType(Type type)
        {
            // The codes match EntityFieldInfo.ControlType; types such as char, uint or
            // DateTimeOffset fall through to -1.
            if (type.IsEnum) return 3;
            if (type == typeof(string)) return 0;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)) return 1;
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) return 2;
            if (type == typeof(DateTime)) return 4;
            if (type == typeof(bool)) return 5;
            if (type == typeof(Guid)) return 6;
            return -1;
        }
    }
}

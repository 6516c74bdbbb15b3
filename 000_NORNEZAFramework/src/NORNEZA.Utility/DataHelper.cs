using System.ComponentModel;
using System.Reflection;
using NORNEZA.Infrastructure.Core;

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
            return string.Join(",", Enum.GetNames(type).Select(n => Convert.ToInt32(Enum.Parse(type, n)) + ":" + Label(type, n)));
        }
    }
}

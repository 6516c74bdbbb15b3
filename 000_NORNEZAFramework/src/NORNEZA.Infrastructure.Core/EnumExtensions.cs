/*
 * Extension methods that turn an enum value into its Description text, its name or its integer
 * value.
 */
using System.ComponentModel;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 枚举的扩展：描述、名称与数值
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// [Description] 的文字，没有时为枚举名
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // A combined or undefined value has no matching named field. For example, "A, B" or
            // "7" finds no field, so the name string is returned.
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// 枚举名
        /// </summary>
        public static string GetString(this Enum value) => value.ToString();

        /// <summary>
        /// 枚举数值
        /// </summary>
        public static int GetInt(this Enum value) => Convert.ToInt32(value);
    }
}

/*
 * A property attribute that stores an enum name string as given, without checking that such an
 * enum exists.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 字段对应的枚举
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EnumNameAttribute : Attribute
    {
        public EnumNameAttribute(string enumName)
        {
            EnumName = enumName;
        }

        /// <summary>
        /// 枚举名称
        /// </summary>
        public string EnumName { get; }
    }
}

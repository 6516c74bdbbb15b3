/*
 * Converts objects through their ToString text. When conversion fails, a default is returned
 * instead of an exception.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 类型转换，失败时为默认值
    /// </summary>
    public static class LibUtils
    {
        /// <summary>
        /// Null or unparsable text gives 0. For example, "12" gives 12, while "1.5" gives 0.
        /// </summary>
        public static int ToInt(object value) => int.TryParse(value?.ToString(), out var result) ? result : 0;

        public static string ToString(object value) => value?.ToString() ?? string.Empty;

        /// <summary>
        /// Unlike ToInt, a failed conversion yields null rather than zero.
        /// </summary>
        public static decimal? ToDecimal(object value) => decimal.TryParse(value?.ToString(), out var result) ? result : (decimal?)null;

        public static DateTime? ToDateTime(object value) => (value?.ToString()).ToDateTime();

        public static bool ToBoolean(object value) => (value?.ToString()).ToBoolean();

        public static Guid? ToGuid(object value) => (value?.ToString()).ToGuid();
    }
}

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 字符串的类型转换
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// "true"/"1" 为真
        /// </summary>
        public static bool ToBoolean(this string value)
            => bool.TryParse(value, out var result) ? result : value?.Trim() == "1";

        /// <summary>
        /// 日期时间，无法转换时为空
        /// </summary>
        public static DateTime? ToDateTime(this string value)
            => DateTime.TryParse(value, out var result) ? result : (DateTime?)null;

        /// <summary>
        /// 整数，无法转换时为 0
        /// </summary>
        public static int ToInt(this string value) => LibUtils.ToInt(value);

        /// <summary>
        /// Guid，无法转换时为空
        /// </summary>
        public static Guid? ToGuid(this string value)
            => Guid.TryParse(value, out var result) ? result : (Guid?)null;
    }
}

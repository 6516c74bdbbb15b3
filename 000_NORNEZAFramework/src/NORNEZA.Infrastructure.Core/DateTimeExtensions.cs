/*
 * Formats a DateTime as year, month and day separated by hyphens.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 日期的显示
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// 日期部分，yyyy-MM-dd
        /// </summary>
        public static string ToDateString(this DateTime date)
        {
            // The time of day is dropped. With no provider given, the current culture's calendar
            // decides the values shown.
            return date.ToString("yyyy-MM-dd");
        }
    }
}

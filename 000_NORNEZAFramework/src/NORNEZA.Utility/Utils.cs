/*
 * Normalizes dates to month starts and lists the months of a comma-separated range, newest first.
 */
namespace NORNEZA.Utility
{
    /// <summary>
    /// 月份工具
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// "开始日期,结束日期" 之间的每个月（各月一日），最近的月份在前
        /// </summary>
        public static List<DateTime> GetMonthBetweenDate(string dates)
        {
            // Only the first and last parts are used, and a single date yields just its own month.
            var parts = dates.Split(',');
            var start = GetMonthStartDate(DateTime.Parse(parts[0]));
            var end = GetMonthStartDate(DateTime.Parse(parts[parts.Length - 1]));
            var months = new List<DateTime>();
            // Walking back from the end month, a start after the end gives an empty list;
            // mid-January to early March gives March, February, January.
            for (var month = end; month >= start; month = month.AddMonths(-1))
            {
                months.Add(month);
            }
            return months;
        }

        /// <summary>
        /// 所在月的第一天 00:00:00
        /// </summary>
        public static DateTime GetMonthStartDate(DateTime date) => new DateTime(date.Year, date.Month, 1);

        /// <summary>
        /// 所在月的最后一天 23:59:59
        /// </summary>
        public static DateTime GetMonthEndDate(DateTime date) => GetMonthStartDate(date).AddMonths(1).AddSeconds(-1);
    }
}

/*
 * Lists the calendar days of a date range as yyyyMMdd strings.
 */
namespace NORNEZA.Utility
{
    /// <summary>
    /// 时间操作
    /// </summary>
    public static class TimeOperate
    {
        /// <summary>
        /// 两个日期之间（含两端）的每一天，格式 yyyyMMdd
        /// </summary>
        public static List<string> GetEveryDayBetweenDatesToStringList(DateTime start, DateTime end)
        {
            var days = new List<string>();
            // Times are dropped before comparing, so an end on an earlier day than start yields an
            // empty list.
            for (var day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                days.Add(day.ToString("yyyyMMdd"));
            }
            return days;
        }
    }
}

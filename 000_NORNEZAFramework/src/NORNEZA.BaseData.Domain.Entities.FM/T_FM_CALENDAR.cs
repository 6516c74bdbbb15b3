/*
 * Calendar entity with an optional holiday rule set and the shift classes attached to it.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【CALENDAR】
    /// </summary>
    public class T_FM_CALENDAR : MesEntityBase
    {
        /// <summary>
        /// Null when the calendar has no holiday rule set.
        /// </summary>
        public Guid? HOLIDAY_ID { get; set; }

        public T_FM_HOLIDAY Nav_Holiday { get; set; }


        /// <summary>
        /// 日历班次
        /// </summary>
        public List<T_FM_CALENDAR_CLASS> Nav_CalendarClass { get; set; }
    }
}

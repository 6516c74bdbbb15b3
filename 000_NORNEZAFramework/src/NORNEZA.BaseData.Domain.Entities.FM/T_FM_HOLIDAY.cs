/*
 * Holiday rule set with one flag per weekday and a list of dated detail ranges linked by
 * HOLIDAY_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【HOLIDAY】
    /// </summary>
    public class T_FM_HOLIDAY : MesEntityBase
    {
        public bool FRI { get; set; }

        public bool MON { get; set; }

        /// <summary>
        /// Calendars point to this set through their own HOLIDAY_ID, and ranges are matched the
        /// same way.
        /// </summary>
        [ForeignKey(nameof(T_FM_HOLIDAY_DETAIL.HOLIDAY_ID))]
        public List<T_FM_HOLIDAY_DETAIL> Nav_HolidayDetails { get; set; }

        public bool SAT { get; set; }

        public bool SUN { get; set; }

        public bool THUR { get; set; }

        public bool TUES { get; set; }

        public bool WED { get; set; }
    }
}

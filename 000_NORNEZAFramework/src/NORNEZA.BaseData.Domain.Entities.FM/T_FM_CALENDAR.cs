using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【日历】
    /// </summary>
    public class T_FM_CALENDAR : MesEntityBase
    {
        /// <summary>
        /// 日历班次
        /// </summary>
        public List<T_FM_CALENDAR_CLASS> Nav_CalendarClass { get; set; }
    }
}

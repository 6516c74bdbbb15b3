using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【日历班次】
    /// </summary>
    public class T_FM_CALENDAR_CLASS : MesEntityBase
    {
        /// <summary>
        /// 日历
        /// </summary>
        public Guid CALENDAR_ID { get; set; }

        /// <summary>
        /// CLASS_ID
        /// </summary>
        public Guid? CLASS_ID { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_CALENDAR_CLASS】
    /// </summary>
    public class T_FM_CALENDAR_CLASS : MesEntityBase
    {

        /// <summary>
        /// CLASS_ID
        /// </summary>
        public Guid? CLASS_ID { get; set; }

        /// <summary>
        /// CALENDAR_ID
        /// </summary>
        public Guid? CALENDAR_ID { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// 会议主题集
    /// </summary>
    public class T_SC_MT_MEETING_THEMES : MesEntityBase
    {

        /// <summary>
        /// 会议
        /// </summary>
        public Guid? MEETING_ID { get; set; }

        /// <summary>
        /// 主题
        /// </summary>
        public Guid? MEETING_THEME_ID { get; set; }

        /// <summary>
        /// 主题
        /// </summary>
        public T_SC_MT_MEETING_THEME Nav_MeetingTheme { get; set; }
    }
}

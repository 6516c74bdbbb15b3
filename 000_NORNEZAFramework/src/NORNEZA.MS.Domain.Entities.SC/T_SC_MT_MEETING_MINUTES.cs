using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_MEETING_MINUTES
    /// </summary>
    public class T_SC_MT_MEETING_MINUTES : MesEntityBase
    {
        /// <summary>
        /// STATUS
        /// </summary>
        public NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 会议类型
        /// </summary>
        public SCMEETINGTYPE MEETINGTYPE { get; set; }

        /// <summary>
        /// 会议
        /// </summary>
        public Guid? MEETING_ID { get; set; }

        /// <summary>
        /// 会议
        /// </summary>
        [ForeignKey("MEETING_ID")]
        public T_SC_MT_MEETING Nav_Meeting { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }
    }
}

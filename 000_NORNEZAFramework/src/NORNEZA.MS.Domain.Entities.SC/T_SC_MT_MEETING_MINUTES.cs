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


        /// <summary>
        /// 会议记录
        /// </summary>
        public string MEETINGRECORD { get; set; }


        /// <summary>
        /// 审批
        /// </summary>
        public Guid? APPROVE_ID { get; set; }


        /// <summary>
        /// 状态显示
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string STATUSSHOW { get; set; }


        /// <summary>
        /// 会议内容
        /// </summary>
        public List<T_SC_MT_MEETING_MINUTES_CONTENT> Nav_ListContent { get; set; }


        /// <summary>
        /// 会议决议
        /// </summary>
        public List<T_SC_MT_MEETING_MINUTES_DETAIL> Nav_ListMinutesDetail { get; set; }


        /// <summary>
        /// 出席人员
        /// </summary>
        public List<T_SC_MT_MEETING_PJOIN> Nav_ListPJoin { get; set; }


        /// <summary>
        /// 请假人员
        /// </summary>
        public List<T_SC_MT_MEETING_PASKFORLEAVE> Nav_ListPAskForLeave { get; set; }


        /// <summary>
        /// 缺勤人员
        /// </summary>
        public List<T_SC_MT_MEETING_PABSENCE> Nav_ListPAbsence { get; set; }


        /// <summary>
        /// 评审人员
        /// </summary>
        public List<T_SC_MT_MINUTES_PREVIEW> Nav_ListPReview { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SC_MT_MEETING_MINUTES_FILE> Nav_Files { get; set; }
    }
}

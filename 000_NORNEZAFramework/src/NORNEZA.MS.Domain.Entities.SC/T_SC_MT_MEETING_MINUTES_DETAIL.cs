using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_MEETING_MINUTES_DETAIL
    /// </summary>
    public class T_SC_MT_MEETING_MINUTES_DETAIL : MesEntityBase
    {

        /// <summary>
        /// 会议纪要
        /// </summary>
        public Guid? MEETING_MINUTES_ID { get; set; }

        /// <summary>
        /// 会议纪要
        /// </summary>
        public T_SC_MT_MEETING_MINUTES Nav_MeetingMinutes { get; set; }

        /// <summary>
        /// 会议决议
        /// </summary>
        public string RESOLUTION { get; set; }

        /// <summary>
        /// 是否需要落实
        /// </summary>
        public bool ISNEEDDEAL { get; set; }

        /// <summary>
        /// 落实部门
        /// </summary>
        public Guid? DEAL_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 落实责任人
        /// </summary>
        public Guid? DEAL_USER_ID { get; set; }

        /// <summary>
        /// 落实责任人
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("DEAL_USER_ID")]
        public T_FM_USER Nav_UserDeal { get; set; }

        /// <summary>
        /// 落实期限
        /// </summary>
        public DateTime? LIMITDATETIME { get; set; }

        /// <summary>
        /// 落实状态
        /// </summary>
        public MINUTES_DETAIL_STATUS STATUS { get; set; }

        /// <summary>
        /// 责任人意见
        /// </summary>
        public string OPINION { get; set; }

        /// <summary>
        /// 落实情况反馈
        /// </summary>
        public string DEALBACK { get; set; }

        /// <summary>
        /// 落实效果
        /// </summary>
        public DEALEFFECT? DEALEFFECT { get; set; }

        /// <summary>
        /// 落实效果显示
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string DEALEFFECTSHOW { get; set; }

        /// <summary>
        /// 落实附件
        /// </summary>
        public List<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> Nav_Files { get; set; }
    }
}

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
    /// T_SC_MT_MEETING_MINUTES_CONTENT_DEAL
    /// </summary>
    public class T_SC_MT_MEETING_MINUTES_CONTENT_DEAL : MesEntityBase
    {

        /// <summary>
        /// 纪要内容
        /// </summary>
        public Guid? MEETING_MINUTES_CONTENT_ID { get; set; }

        /// <summary>
        /// 会议意见
        /// </summary>
        public Guid? CONTENT_DEAL_ID { get; set; }

        /// <summary>
        /// 会议意见
        /// </summary>
        public T_SC_MT_CONTENT_DEAL Nav_ContentDeal { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool ISCHECK { get; set; }
    }
}

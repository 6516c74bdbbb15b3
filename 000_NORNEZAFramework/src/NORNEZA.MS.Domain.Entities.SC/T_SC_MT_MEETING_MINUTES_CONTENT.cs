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
    /// T_SC_MT_MEETING_MINUTES_CONTENT
    /// </summary>
    public class T_SC_MT_MEETING_MINUTES_CONTENT : MesEntityBase
    {

        /// <summary>
        /// 会议纪要
        /// </summary>
        public Guid? MEETING_MINUTES_ID { get; set; }

        /// <summary>
        /// 会议内容
        /// </summary>
        public Guid? CONTENT_ID { get; set; }

        /// <summary>
        /// 会议内容
        /// </summary>
        public T_SC_MT_CONTENT Nav_Content { get; set; }

        /// <summary>
        /// 会议意见
        /// </summary>
        public List<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL> Nav_ListContentDeal { get; set; }
    }
}

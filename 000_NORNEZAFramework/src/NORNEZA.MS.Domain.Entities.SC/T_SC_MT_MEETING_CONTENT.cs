using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_MEETING_CONTENT
    /// </summary>
    public class T_SC_MT_MEETING_CONTENT : MesEntityBase
    {

        /// <summary>
        /// 会议
        /// </summary>
        public Guid? MEETING_ID { get; set; }

        /// <summary>
        /// 内容名
        /// </summary>
        public Guid? CONTENTNAME_ID { get; set; }

        /// <summary>
        /// 内容名
        /// </summary>
        public T_SC_MT_CONTENT_NAME Nav_ContentName { get; set; }
    }
}

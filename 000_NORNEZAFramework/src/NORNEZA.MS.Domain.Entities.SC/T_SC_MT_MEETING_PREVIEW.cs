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
    /// T_SC_MT_MEETING_PREVIEW
    /// </summary>
    public class T_SC_MT_MEETING_PREVIEW : MesEntityBase
    {

        /// <summary>
        /// 会议
        /// </summary>
        public Guid? MEETING_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 是否参会
        /// </summary>
        public JoinTaskResult JOINRESULT { get; set; }

        /// <summary>
        /// 请假原因
        /// </summary>
        public string NOTJOINREASON { get; set; }
    }
}

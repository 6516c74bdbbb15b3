using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// 【会议】
    /// </summary>
    public class T_SC_MT_MEETING : MesEntityBase
    {
        /// <summary>
        /// 发起人
        /// </summary>
        public Guid? USER_ID_ORIGINATOR { get; set; }
    }
}

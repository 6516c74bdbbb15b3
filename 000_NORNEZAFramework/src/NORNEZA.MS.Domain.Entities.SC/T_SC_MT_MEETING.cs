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

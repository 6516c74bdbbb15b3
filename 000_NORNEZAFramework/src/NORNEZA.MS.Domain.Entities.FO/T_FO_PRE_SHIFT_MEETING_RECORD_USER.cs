using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_SHIFT_MEETING_RECORD_USER】
    /// </summary>
    public class T_FO_PRE_SHIFT_MEETING_RECORD_USER : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public int DEAL_STATUS { get; set; }

        /// <summary>
        /// PRE_SHIFT_MEETING_RECORD_ID
        /// </summary>
        public Guid? PRE_SHIFT_MEETING_RECORD_ID { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}

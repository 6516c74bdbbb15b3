using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_EVENT_PERSON】
    /// </summary>
    public class T_FO_JOB_EVENT_PERSON : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// JOB_EVENT_RECORD_ID
        /// </summary>
        public Guid? JOB_EVENT_RECORD_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public int DEAL_STATUS { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_EVENT_DETAIL】
    /// </summary>
    public class T_FO_JOB_EVENT_DETAIL : MesEntityBase
    {
        /// <summary>
        /// JOB_EVENT_RECORD_ID
        /// </summary>
        public Guid? JOB_EVENT_RECORD_ID { get; set; }


        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }
    }
}

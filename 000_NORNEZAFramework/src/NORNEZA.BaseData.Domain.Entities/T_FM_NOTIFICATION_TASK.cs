using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_FM_NOTIFICATION_TASK】
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// NOTICE_STATUS
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// SOURCE_DATA_ID
        /// </summary>
        public Guid? SOURCE_DATA_ID { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_FM_NOTIFICATION_TASK
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
        /// <summary>
        /// NOTICE_TITLE
        /// </summary>
        public string NOTICE_TITLE { get; set; }

        /// <summary>
        /// NOTICE_TYPE
        /// </summary>
        public int NOTICE_TYPE { get; set; }

        /// <summary>
        /// SOURCE_DATA_ID
        /// </summary>
        public Guid? SOURCE_DATA_ID { get; set; }

        /// <summary>
        /// SOURCE_FORMCODE
        /// </summary>
        public string SOURCE_FORMCODE { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// USER_NAME
        /// </summary>
        public string USER_NAME { get; set; }

        /// <summary>
        /// NOTICE_STATUS
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// TASK_STARTDT
        /// </summary>
        public DateTime? TASK_STARTDT { get; set; }

        /// <summary>
        /// TASK_ENDDT
        /// </summary>
        public DateTime? TASK_ENDDT { get; set; }

        /// <summary>
        /// TASK_DT
        /// </summary>
        public DateTime? TASK_DT { get; set; }
    }
}

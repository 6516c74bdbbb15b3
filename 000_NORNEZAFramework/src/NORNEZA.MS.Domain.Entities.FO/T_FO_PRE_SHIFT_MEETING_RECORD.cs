using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_SHIFT_MEETING_RECORD】
    /// </summary>
    public class T_FO_PRE_SHIFT_MEETING_RECORD : MesEntityBase
    {

        /// <summary>
        /// DEPARTMENT_SCHEDULING_ID
        /// </summary>
        public Guid? DEPARTMENT_SCHEDULING_ID { get; set; }

        /// <summary>
        /// RATE
        /// </summary>
        [NotMapped]
        public string RATE { get; set; }

        /// <summary>
        /// START_TIME
        /// </summary>
        public DateTime START_TIME { get; set; }

        /// <summary>
        /// MEETING_TIME
        /// </summary>
        public DateTime MEETING_TIME { get; set; }

        /// <summary>
        /// PRE_MEETING_STATUS
        /// </summary>
        public FOPreMeetingStatusEnum PRE_MEETING_STATUS { get; set; }

        /// <summary>
        /// IS_RUN
        /// </summary>
        public WFDisableStatusEnum IS_RUN { get; set; }

        /// <summary>
        /// END_TIME
        /// </summary>
        public DateTime END_TIME { get; set; }

        /// <summary>
        /// Nav_Users
        /// </summary>
        public List<T_FO_PRE_SHIFT_MEETING_RECORD_USER> Nav_Users { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        public List<T_FO_PRE_SHIFT_MEETING_RECORD_FILE> Nav_Files { get; set; }

        /// <summary>
        /// Nav_Team
        /// </summary>
        public T_FM_TEAM Nav_Team { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// TEAM_ID
        /// </summary>
        public Guid? TEAM_ID { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// CLASS_ID
        /// </summary>
        public Guid? CLASS_ID { get; set; }
    }
}

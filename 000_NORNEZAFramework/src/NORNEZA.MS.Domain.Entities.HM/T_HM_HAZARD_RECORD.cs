using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_RECORD
    /// </summary>
    public class T_HM_HAZARD_RECORD : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// APPROVECODE
        /// </summary>
        public string APPROVECODE { get; set; }

        /// <summary>
        /// AREAS
        /// </summary>
        public string AREAS { get; set; }

        /// <summary>
        /// IDENTIFYINGS
        /// </summary>
        public string IDENTIFYINGS { get; set; }

        /// <summary>
        /// START_TIME
        /// </summary>
        public DateTime? START_TIME { get; set; }

        /// <summary>
        /// END_TIME
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// INITIATING_DEPARTMENT
        /// </summary>
        public Guid? INITIATING_DEPARTMENT { get; set; }

        /// <summary>
        /// LEVEL
        /// </summary>
        public FMDepartmentType LEVEL { get; set; }

        /// <summary>
        /// LIABLE_USER_ID
        /// </summary>
        public Guid? LIABLE_USER_ID { get; set; }

        /// <summary>
        /// NOTE_TAKER_ID
        /// </summary>
        public Guid? NOTE_TAKER_ID { get; set; }

        /// <summary>
        /// PLAN_ID
        /// </summary>
        public Guid? PLAN_ID { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public FOPreMeetingStatusEnum STATUS { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// TaskID
        /// </summary>
        [NotMapped]
        public Guid TaskID { get; set; }

        /// <summary>
        /// Nav_NoteTaker
        /// </summary>
        [ForeignKey("NOTE_TAKER_ID")]
        public T_FM_USER Nav_NoteTaker { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        [ForeignKey("RECORD_ID")]
        public List<T_HM_HAZARD_RECORD_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("RECORD_ID")]
        public List<T_HM_HAZARD_RECORD_FILE> Nav_Files { get; set; }

        /// <summary>
        /// Nav_Users
        /// </summary>
        [ForeignKey("RECORD_ID")]
        public List<T_HM_HAZARD_RECORD_USER> Nav_Users { get; set; }
    }
}

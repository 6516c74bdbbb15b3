using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT
    /// </summary>
    public class T_HM_EVALUATE_RESULT : MesEntityBase
    {
        /// <summary>
        /// APPROVECODE
        /// </summary>
        public string APPROVECODE { get; set; }

        /// <summary>
        /// EVALUATE_TYPE
        /// </summary>
        public HMRiskTypeEnmu EVALUATE_TYPE { get; set; }

        /// <summary>
        /// LEVEL
        /// </summary>
        public FMDepartmentType LEVEL { get; set; }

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
        /// Nav_Files
        /// </summary>
        [ForeignKey("EVALUATE_RESULT_ID")]
        public List<T_HM_EVALUATE_RESULT_FILE> Nav_Files { get; set; }

        /// <summary>
        /// Nav_Hazards
        /// </summary>
        [ForeignKey("EVALUATE_RESULT_ID")]
        public List<T_HM_EVALUATE_RESULT_HAZARD> Nav_Hazards { get; set; }

        /// <summary>
        /// Nav_Risks
        /// </summary>
        [ForeignKey("EVALUATE_RESULT_ID")]
        public List<T_HM_EVALUATE_RESULT_RISK> Nav_Risks { get; set; }

        /// <summary>
        /// REQUIREMENT_ID
        /// </summary>
        public Guid? REQUIREMENT_ID { get; set; }

        /// <summary>
        /// Nav_Requirement
        /// </summary>
        [ForeignKey("REQUIREMENT_ID")]
        public T_HM_EVALUATE_REQUIREMENT Nav_Requirement { get; set; }

        /// <summary>
        /// NOTE_TAKER_ID
        /// </summary>
        public Guid? NOTE_TAKER_ID { get; set; }

        /// <summary>
        /// Nav_NoteTaker
        /// </summary>
        [ForeignKey("NOTE_TAKER_ID")]
        public T_FM_USER Nav_NoteTaker { get; set; }

        /// <summary>
        /// INITIATING_DEPARTMENT_ID
        /// </summary>
        public Guid? INITIATING_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_InitiatingDepartment
        /// </summary>
        [ForeignKey("INITIATING_DEPARTMENT_ID")]
        public T_FM_DEPARTMENT Nav_InitiatingDepartment { get; set; }
    }
}

using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_FILE_PUBLISH
    /// </summary>
    public class T_HM_FILE_PUBLISH : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// IS_PUBLISH
        /// </summary>
        public FOPreMeetingStatusEnum IS_PUBLISH { get; set; }

        /// <summary>
        /// PUBLISH_DATE
        /// </summary>
        public DateTime? PUBLISH_DATE { get; set; }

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
        /// Nav_Area
        /// </summary>
        [ForeignKey("FILE_PUBLISH_ID")]
        public List<T_HM_FILE_PUBLISH_AREA> Nav_Area { get; set; }

        /// <summary>
        /// Nav_CreateUser
        /// </summary>
        [ForeignKey("CREATER_ID")]
        public T_FM_USER Nav_CreateUser { get; set; }

        /// <summary>
        /// CRUCIAL_TASK_ANALYSIS_ID
        /// </summary>
        public Guid? CRUCIAL_TASK_ANALYSIS_ID { get; set; }

        /// <summary>
        /// Nav_CrucialTaskAnalysis
        /// </summary>
        [ForeignKey("CRUCIAL_TASK_ANALYSIS_ID")]
        public T_HM_CRUCIAL_TASK_ANALYSIS Nav_CrucialTaskAnalysis { get; set; }

        /// <summary>
        /// LICENSE_ANALYSIS_ID
        /// </summary>
        public Guid? LICENSE_ANALYSIS_ID { get; set; }

        /// <summary>
        /// Nav_LicenseAnalysis
        /// </summary>
        [ForeignKey("LICENSE_ANALYSIS_ID")]
        public T_HM_LICENSE_ANALYSIS Nav_LicenseAnalysis { get; set; }

        /// <summary>
        /// ORDINARY_TASK_ANALYSIS_ID
        /// </summary>
        public Guid? ORDINARY_TASK_ANALYSIS_ID { get; set; }

        /// <summary>
        /// Nav_OrdinaryTaskAnalysis
        /// </summary>
        [ForeignKey("ORDINARY_TASK_ANALYSIS_ID")]
        public T_HM_ORDINARY_TASK_ANALYSIS Nav_OrdinaryTaskAnalysis { get; set; }

        /// <summary>
        /// Nav_Crucial_Details
        /// </summary>
        [NotMapped]
        public List<T_HM_CRUCIAL_TASK_DETAIL> Nav_Crucial_Details { get; set; }

        /// <summary>
        /// Nav_License_Details
        /// </summary>
        [NotMapped]
        public List<T_HM_LICENSE_ANALYSIS_DETAIL> Nav_License_Details { get; set; }

        /// <summary>
        /// Nav_Ordinary_Details
        /// </summary>
        [NotMapped]
        public List<T_HM_ORDINARY_TASK_DETAIL> Nav_Ordinary_Details { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}

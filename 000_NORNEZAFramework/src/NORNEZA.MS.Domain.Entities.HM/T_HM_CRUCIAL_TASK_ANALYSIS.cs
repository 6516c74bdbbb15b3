using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_CRUCIAL_TASK_ANALYSIS
    /// </summary>
    public class T_HM_CRUCIAL_TASK_ANALYSIS : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// COMPLETE_DATE
        /// </summary>
        public DateTime? COMPLETE_DATE { get; set; }

        /// <summary>
        /// IS_PUBLISH
        /// </summary>
        public FOPreMeetingStatusEnum IS_PUBLISH { get; set; }

        /// <summary>
        /// CONTEXT
        /// </summary>
        [NotMapped]
        public string CONTEXT { get; set; }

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
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// Nav_CreateUser
        /// </summary>
        [ForeignKey("CREATER_ID")]
        public T_FM_USER Nav_CreateUser { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        [ForeignKey("CRUCIAL_TASK_ANALYSIS_ID")]
        public List<T_HM_CRUCIAL_TASK_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// Nav_CrucialAnalysisPerson
        /// </summary>
        [ForeignKey("CRUCIAL_TASK_ANALYSIS_ID")]
        public List<T_HM_CRUCIAL_ANALYSIS_PERSON> Nav_CrucialAnalysisPerson { get; set; }

        /// <summary>
        /// Nav_ApproveDetails
        /// </summary>
        [NotMapped]
        public List<T_PF_APPROVE_DETAIL> Nav_ApproveDetails { get; set; }

        /// <summary>
        /// OPERATION_ANALYZE_ID
        /// </summary>
        public Guid? OPERATION_ANALYZE_ID { get; set; }

        /// <summary>
        /// Nav_OperationAnalyze
        /// </summary>
        [ForeignKey("OPERATION_ANALYZE_ID")]
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE Nav_OperationAnalyze { get; set; }

    }
}

using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_JOB】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_JOB : MesEntityBase
    {

        /// <summary>
        /// Nav_SafeConfirms
        /// </summary>
        public List<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM> Nav_SafeConfirms { get; set; }

        /// <summary>
        /// Nav_SafeMeasures
        /// </summary>
        public List<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> Nav_SafeMeasures { get; set; }

        /// <summary>
        /// Nav_DealMeasures
        /// </summary>
        public List<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> Nav_DealMeasures { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// Nav_OperationStep
        /// </summary>
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// APPLY_USER_ID
        /// </summary>
        public Guid? APPLY_USER_ID { get; set; }

        /// <summary>
        /// SHIFT_MEETING_RECORD_ID
        /// </summary>
        public Guid? SHIFT_MEETING_RECORD_ID { get; set; }

        /// <summary>
        /// IS_AUTO
        /// </summary>
        public int IS_AUTO { get; set; }

        /// <summary>
        /// AUDIT_LEVEL
        /// </summary>
        public int AUDIT_LEVEL { get; set; }

        /// <summary>
        /// JOB_SCHEME_ID
        /// </summary>
        public Guid? JOB_SCHEME_ID { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// JOB_DATE
        /// </summary>
        public DateTime? JOB_DATE { get; set; }

        /// <summary>
        /// IS_PUBLISH
        /// </summary>
        public int IS_PUBLISH { get; set; }

        /// <summary>
        /// Nav_ApplyUser
        /// </summary>
        public T_FM_USER Nav_ApplyUser { get; set; }

        /// <summary>
        /// Nav_MonitorUser
        /// </summary>
        public T_FM_USER Nav_MonitorUser { get; set; }

        /// <summary>
        /// Nav_CrucialLicensePerson
        /// </summary>
        public List<T_FO_CRUCIAL_LICENSE_PERSON> Nav_CrucialLicensePerson { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// MONITOR_USER_ID
        /// </summary>
        public Guid? MONITOR_USER_ID { get; set; }

        /// <summary>
        /// JOB_END_DATE
        /// </summary>
        public DateTime? JOB_END_DATE { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public int STATUS { get; set; }

        /// <summary>
        /// PARENT_NAME
        /// </summary>
        [NotMapped]
        public string PARENT_NAME { get; set; }

        /// <summary>
        /// ApproveTemp
        /// </summary>
        [NotMapped]
        public T_PF_APPROVE_TEMP ApproveTemp { get; set; }

        /// <summary>
        /// APPROVE_ID
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// SAFETY_MEASURES_USER_ID
        /// </summary>
        public Guid? SAFETY_MEASURES_USER_ID { get; set; }

        /// <summary>
        /// ApproveTempDetail
        /// </summary>
        [NotMapped]
        public T_PF_APPROVE_TEMP_DETAIL ApproveTempDetail { get; set; }

        /// <summary>
        /// Nav_JobScheme
        /// </summary>
        public T_FO_PRE_OPER_SCH Nav_JobScheme { get; set; }

        /// <summary>
        /// Nav_PreOperSchFile
        /// </summary>
        public List<T_FO_PRE_OPER_SCH_FILE> Nav_PreOperSchFile { get; set; }

        /// <summary>
        /// CONTEXT
        /// </summary>
        [NotMapped]
        public string CONTEXT { get; set; }

        /// <summary>
        /// JOB_LOCATION
        /// </summary>
        public string JOB_LOCATION { get; set; }
    }
}

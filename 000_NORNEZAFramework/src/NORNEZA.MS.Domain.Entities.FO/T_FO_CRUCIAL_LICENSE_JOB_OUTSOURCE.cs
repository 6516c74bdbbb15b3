using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE : MesEntityBase
    {

        /// <summary>
        /// Nav_CrucialLicensePerson
        /// </summary>
        [ForeignKey("CRUCIAL_LICENSE_JOB_ID")]
        public List<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON> Nav_CrucialLicensePerson { get; set; }

        /// <summary>
        /// Nav_SafeConfirms
        /// </summary>
        [ForeignKey("CRUCIAL_LICENSE_JOB_ID")]
        public List<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM> Nav_SafeConfirms { get; set; }

        /// <summary>
        /// Nav_SafeMeasures
        /// </summary>
        [ForeignKey("CRUCIAL_LICENSE_JOB_ID")]
        public List<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_MEASURE> Nav_SafeMeasures { get; set; }

        /// <summary>
        /// Nav_DealMeasures
        /// </summary>
        [ForeignKey("CRUCIAL_LICENSE_JOB_ID")]
        public List<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE> Nav_DealMeasures { get; set; }

        /// <summary>
        /// IS_PUBLISH
        /// </summary>
        public int IS_PUBLISH { get; set; }

        /// <summary>
        /// APPLY_USER_ID
        /// </summary>
        public Guid? APPLY_USER_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// MONITOR_USER_ID
        /// </summary>
        public Guid? MONITOR_USER_ID { get; set; }

        /// <summary>
        /// JOB_DATE
        /// </summary>
        public DateTime? JOB_DATE { get; set; }

        /// <summary>
        /// JOB_END_DATE
        /// </summary>
        public DateTime? JOB_END_DATE { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// AUDIT_LEVEL
        /// </summary>
        public int AUDIT_LEVEL { get; set; }

        /// <summary>
        /// Nav_ApplyUser
        /// </summary>
        public T_FM_USER Nav_ApplyUser { get; set; }

        /// <summary>
        /// Nav_MonitorUser
        /// </summary>
        public T_FM_USER Nav_MonitorUser { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// Nav_OperationStep
        /// </summary>
        public NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// PARENT_NAME
        /// </summary>
        [NotMapped]
        public string PARENT_NAME { get; set; }

        /// <summary>
        /// JOB_SCHEME_ID
        /// </summary>
        public Guid? JOB_SCHEME_ID { get; set; }

        /// <summary>
        /// Nav_JobScheme
        /// </summary>
        public T_FO_PRE_OPER_SCH Nav_JobScheme { get; set; }

        /// <summary>
        /// Nav_PreOperSchFile
        /// </summary>
        public List<T_FO_PRE_OPER_SCH_FILE> Nav_PreOperSchFile { get; set; }

        /// <summary>
        /// JOB_LOCATION
        /// </summary>
        public string JOB_LOCATION { get; set; }

        /// <summary>
        /// Nav_Related
        /// </summary>
        public T_OG_RELATED Nav_Related { get; set; }

        /// <summary>
        /// RELATED_ID
        /// </summary>
        public Guid? RELATED_ID { get; set; }
    }
}

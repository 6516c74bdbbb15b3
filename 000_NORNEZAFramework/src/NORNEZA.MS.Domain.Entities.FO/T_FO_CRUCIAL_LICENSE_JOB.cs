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
        /// IS_PUBLISH
        /// </summary>
        public int IS_PUBLISH { get; set; }



        /// <summary>
        /// JOB_DATE
        /// </summary>
        public DateTime? JOB_DATE { get; set; }



        /// <summary>
        /// JOB_LOCATION
        /// </summary>
        public string JOB_LOCATION { get; set; }



        /// <summary>
        /// MONITOR_USER_ID
        /// </summary>
        public Guid? MONITOR_USER_ID { get; set; }



        /// <summary>
        /// Nav_ApplyUser
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER Nav_ApplyUser { get; set; }



        /// <summary>
        /// Nav_CrucialLicensePerson
        /// </summary>
        public List<T_FO_CRUCIAL_LICENSE_PERSON> Nav_CrucialLicensePerson { get; set; }
    }
}

using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_EVENT_RECORD】
    /// </summary>
    public class T_FO_JOB_EVENT_RECORD : MesEntityBase
    {

        /// <summary>
        /// Nav_JobEventPerson
        /// </summary>
        public List<T_FO_JOB_EVENT_PERSON> Nav_JobEventPerson { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        public List<T_FO_JOB_EVENT_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// Nav_Flow
        /// </summary>
        public List<T_FO_JOB_EVENT_FLOW> Nav_Flow { get; set; }

        /// <summary>
        /// Nav_Measure
        /// </summary>
        public List<T_FO_JOB_EVENT_MEASURE> Nav_Measure { get; set; }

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
        /// SHIFT_MEETING_RECORD_ID
        /// </summary>
        public Guid? SHIFT_MEETING_RECORD_ID { get; set; }

        /// <summary>
        /// JOB_DATE
        /// </summary>
        public DateTime? JOB_DATE { get; set; }


        /// <summary>
        /// FORM_STATUS
        /// </summary>
        public int FORM_STATUS { get; set; }
    }
}

using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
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
        public string JOB_DATE { get; set; }

        /// <summary>
        /// Nav_CreateUser
        /// </summary>
        [ForeignKey(nameof(CREATER_ID))]
        public T_FM_USER Nav_CreateUser { get; set; }

        /// <summary>
        /// Nav_Meeting
        /// </summary>
        [ForeignKey(nameof(SHIFT_MEETING_RECORD_ID))]
        public T_FO_PRE_SHIFT_MEETING_RECORD Nav_Meeting { get; set; }

        /// <summary>
        /// FORM_STATUS
        /// </summary>
        public int FORM_STATUS { get; set; }

        /// <summary>
        /// CONTEXT
        /// </summary>
        [NotMapped]
        public string CONTEXT { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// PARENT_NAME
        /// </summary>
        [NotMapped]
        public string PARENT_NAME { get; set; }
    }
}

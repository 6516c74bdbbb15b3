using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_ACTIVITY_RECORD】
    /// </summary>
    public class T_FO_JOB_ACTIVITY_RECORD : MesEntityBase
    {

        /// <summary>
        /// Nav_Measure
        /// </summary>
        public List<T_FO_JOB_ACTIVITY_MEASURE> Nav_Measure { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        public List<T_FO_JOB_ACTIVITY_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// Nav_Flow
        /// </summary>
        public List<T_FO_JOB_ACTIVITY_FLOW> Nav_Flow { get; set; }

        /// <summary>
        /// Nav_JobActivityPerson
        /// </summary>
        public List<T_FO_JOB_ACTIVITY_PERSON> Nav_JobActivityPerson { get; set; }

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
        /// FORM_STATUS
        /// </summary>
        public int FORM_STATUS { get; set; }

        /// <summary>
        /// IS_OUTSOURCE
        /// </summary>
        public bool IS_OUTSOURCE { get; set; }

        /// <summary>
        /// RELATED_ID
        /// </summary>
        public Guid? RELATED_ID { get; set; }

        /// <summary>
        /// IS_NEED
        /// </summary>
        public int IS_NEED { get; set; }

        /// <summary>
        /// Nav_CreateUser
        /// </summary>
        [ForeignKey(nameof(CREATER_ID))]
        public T_FM_USER Nav_CreateUser { get; set; }

        /// <summary>
        /// PARENT_NAME
        /// </summary>
        [NotMapped]
        public string PARENT_NAME { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// JOB_NAME_OUTSOURCE_ID
        /// </summary>
        public Guid? JOB_NAME_OUTSOURCE_ID { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// Nav_OperationStep
        /// </summary>
        public NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// TECH_DISCLOSURE_ID
        /// </summary>
        public Guid? TECH_DISCLOSURE_ID { get; set; }

        /// <summary>
        /// JOB_DATE
        /// </summary>
        public DateTime? JOB_DATE { get; set; }

        /// <summary>
        /// JOB_END_DATE
        /// </summary>
        public DateTime? JOB_END_DATE { get; set; }

        /// <summary>
        /// JOB_LOCATION
        /// </summary>
        public string JOB_LOCATION { get; set; }

        /// <summary>
        /// IS_EFFECTIVE
        /// </summary>
        public int IS_EFFECTIVE { get; set; }

        /// <summary>
        /// IS_EXIST
        /// </summary>
        public int IS_EXIST { get; set; }

        /// <summary>
        /// IS_REQUIRES
        /// </summary>
        public int IS_REQUIRES { get; set; }

        /// <summary>
        /// IS_SUITABLE
        /// </summary>
        public int IS_SUITABLE { get; set; }

        /// <summary>
        /// JOB_NAME_ID
        /// </summary>
        public Guid? JOB_NAME_ID { get; set; }

        /// <summary>
        /// Nav_JobName
        /// </summary>
        public T_FO_CRUCIAL_LICENSE_JOB Nav_JobName { get; set; }
    }
}

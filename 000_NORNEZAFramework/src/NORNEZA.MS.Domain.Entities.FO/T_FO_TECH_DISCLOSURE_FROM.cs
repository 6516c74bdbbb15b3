using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TECH_DISCLOSURE_FROM】
    /// </summary>
    public class T_FO_TECH_DISCLOSURE_FROM : MesEntityBase
    {

        /// <summary>
        /// Nav_Person
        /// </summary>
        public List<T_FO_TECH_DISCLOSURE_PERSON> Nav_Person { get; set; }

        /// <summary>
        /// FORM_STATUS
        /// </summary>
        public int FORM_STATUS { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// DisclosureContent
        /// </summary>
        public string DisclosureContent { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// IS_OUTSOURCE
        /// </summary>
        public bool IS_OUTSOURCE { get; set; }

        /// <summary>
        /// RELATED_ID
        /// </summary>
        public Guid? RELATED_ID { get; set; }

        /// <summary>
        /// Nav_JobNameOut
        /// </summary>
        [ForeignKey(nameof(JOB_NAME_OUTSOURCE_ID))]
        public T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE Nav_JobNameOut { get; set; }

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
        /// Nav_JobName
        /// </summary>
        public T_FO_CRUCIAL_LICENSE_JOB Nav_JobName { get; set; }

        /// <summary>
        /// JOB_NAME_ID
        /// </summary>
        public Guid? JOB_NAME_ID { get; set; }

        /// <summary>
        /// DISCLOSURED_PERSON_ID
        /// </summary>
        public Guid? DISCLOSURED_PERSON_ID { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_DisclosurePerson
        /// </summary>
        public T_FM_USER Nav_DisclosurePerson { get; set; }



        /// <summary>
        /// DISCLOSURE_PERSON_ID
        /// </summary>
        public Guid? DISCLOSURE_PERSON_ID { get; set; }



        /// <summary>
        /// IS_AUTO
        /// </summary>
        public int IS_AUTO { get; set; }



        /// <summary>
        /// JOB_LOCATION
        /// </summary>
        public string JOB_LOCATION { get; set; }
    }
}

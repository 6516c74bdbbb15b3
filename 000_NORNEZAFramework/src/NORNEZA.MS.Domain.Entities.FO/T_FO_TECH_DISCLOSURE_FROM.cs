using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TECH_DISCLOSURE_FROM】
    /// </summary>
    public class T_FO_TECH_DISCLOSURE_FROM : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }


        /// <summary>
        /// DISCLOSURE_PERSON_ID
        /// </summary>
        public Guid? DISCLOSURE_PERSON_ID { get; set; }


        /// <summary>
        /// IS_AUTO
        /// </summary>
        public int IS_AUTO { get; set; }


        /// <summary>
        /// IS_OUTSOURCE
        /// </summary>
        public bool IS_OUTSOURCE { get; set; }


        /// <summary>
        /// JOB_LOCATION
        /// </summary>
        public string JOB_LOCATION { get; set; }


        /// <summary>
        /// JOB_NAME_ID
        /// </summary>
        public Guid? JOB_NAME_ID { get; set; }


        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }


        /// <summary>
        /// RELATED_ID
        /// </summary>
        public Guid? RELATED_ID { get; set; }
    }
}

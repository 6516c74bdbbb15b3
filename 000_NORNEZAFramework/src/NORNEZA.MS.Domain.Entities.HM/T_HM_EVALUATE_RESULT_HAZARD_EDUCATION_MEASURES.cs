using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT_HAZARD_EDUCATION_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_RESULT_HAZARD_EDUCATION_MEASURES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_HAZARD_ID
        /// </summary>
        public Guid? EVALUATION_HAZARD_ID { get; set; }

        /// <summary>
        /// EDUCATION_MEASURES_ID
        /// </summary>
        public Guid? EDUCATION_MEASURES_ID { get; set; }

        /// <summary>
        /// Nav_EducationMeasures
        /// </summary>
        [ForeignKey("EDUCATION_MEASURES_ID")]
        public T_HM_EDUCATION_MEASURES Nav_EducationMeasures { get; set; }
    }
}

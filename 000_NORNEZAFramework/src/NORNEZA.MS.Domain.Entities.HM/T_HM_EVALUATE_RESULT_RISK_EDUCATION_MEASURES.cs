using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_RISK_ID
        /// </summary>
        public Guid? EVALUATION_RISK_ID { get; set; }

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

using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES
    /// </summary>
    public class T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_HAZARD_ID
        /// </summary>
        public Guid? EVALUATION_HAZARD_ID { get; set; }

        /// <summary>
        /// ENGINEERING_MEASURES_ID
        /// </summary>
        public Guid? ENGINEERING_MEASURES_ID { get; set; }

        /// <summary>
        /// Nav_EngineeringMeasures
        /// </summary>
        [ForeignKey("ENGINEERING_MEASURES_ID")]
        public T_HM_ENGINEERING_MEASURES Nav_EngineeringMeasures { get; set; }
    }
}

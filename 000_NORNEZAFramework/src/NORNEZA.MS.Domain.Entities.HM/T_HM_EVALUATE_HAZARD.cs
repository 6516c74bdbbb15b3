using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_HAZARD
    /// </summary>
    public class T_HM_EVALUATE_HAZARD : MesEntityBase
    {
        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public int STATUS { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardEngineeringMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES> Nav_EvaluateHazardEngineeringMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardIndividualMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES> Nav_EvaluateHazardIndividualMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardManagementMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES> Nav_EvaluateHazardManagementMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardEducationMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_HAZARD_EDUCATION_MEASURES> Nav_EvaluateHazardEducationMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardEmergencyMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_HAZARD_EMERGENCY_MEASURES> Nav_EvaluateHazardEmergencyMeasures { get; set; }

        /// <summary>
        /// HAZARD_POSITION
        /// </summary>
        public string HAZARD_POSITION { get; set; }

        /// <summary>
        /// EXPOSURE_NUMBER
        /// </summary>
        public int EXPOSURE_NUMBER { get; set; }

        /// <summary>
        /// EXPOSURE_TIME
        /// </summary>
        public decimal? EXPOSURE_TIME { get; set; }

        /// <summary>
        /// EXPOSURE_LIMIT_VALUE
        /// </summary>
        public string EXPOSURE_LIMIT_VALUE { get; set; }

        /// <summary>
        /// OCCUPATIONALRISK_ID
        /// </summary>
        public Guid? OCCUPATIONALRISK_ID { get; set; }
    }
}

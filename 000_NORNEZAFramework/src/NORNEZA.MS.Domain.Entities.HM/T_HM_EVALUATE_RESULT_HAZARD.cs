using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RESULT_HAZARD
    /// </summary>
    public class T_HM_EVALUATE_RESULT_HAZARD : MesEntityBase
    {
        /// <summary>
        /// EVALUATE_RESULT_ID
        /// </summary>
        public Guid? EVALUATE_RESULT_ID { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// Nav_Area
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// Nav_Identifying
        /// </summary>
        [ForeignKey("IDENTIFYING_ID")]
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }

        /// <summary>
        /// OCCUPATIONALRISK_ID
        /// </summary>
        public Guid? OCCUPATIONALRISK_ID { get; set; }

        /// <summary>
        /// Nav_OccupationalRisk
        /// </summary>
        [ForeignKey("OCCUPATIONALRISK_ID")]
        public T_HM_OCCUPATIONAL_RISK Nav_OccupationalRisk { get; set; }

        /// <summary>
        /// MONITOR_MEASURES_ID
        /// </summary>
        public Guid? MONITOR_MEASURES_ID { get; set; }

        /// <summary>
        /// Nav_MonitorMeasures
        /// </summary>
        [ForeignKey("MONITOR_MEASURES_ID")]
        public T_HM_MONITOR_MEASURES Nav_MonitorMeasures { get; set; }

        /// <summary>
        /// POST_LIABLE_ID
        /// </summary>
        public Guid? POST_LIABLE_ID { get; set; }

        /// <summary>
        /// Nav_PostLiable
        /// </summary>
        [ForeignKey("POST_LIABLE_ID")]
        public T_PF_APPROVAL_ROLE Nav_PostLiable { get; set; }

        /// <summary>
        /// DEPARTMENT_LIABLE_ID
        /// </summary>
        public Guid? DEPARTMENT_LIABLE_ID { get; set; }

        /// <summary>
        /// Nav_DepartmentLiable
        /// </summary>
        [ForeignKey("DEPARTMENT_LIABLE_ID")]
        public T_FM_DEPARTMENT Nav_DepartmentLiable { get; set; }

        /// <summary>
        /// HAZARD_LEVEL
        /// </summary>
        public int HAZARD_LEVEL { get; set; }

        /// <summary>
        /// MODIFY_TYPE
        /// </summary>
        public HMModifyEnum MODIFY_TYPE { get; set; }

        /// <summary>
        /// EVALUATE_HAZARD_ID
        /// </summary>
        public Guid? EVALUATE_HAZARD_ID { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardIndividualMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_RESULT_HAZARD_INDIVIDUAL_MEASURES> Nav_EvaluateHazardIndividualMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardEngineeringMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES> Nav_EvaluateHazardEngineeringMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardManagementMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES> Nav_EvaluateHazardManagementMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardEducationMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_RESULT_HAZARD_EDUCATION_MEASURES> Nav_EvaluateHazardEducationMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateHazardEmergencyMeasures
        /// </summary>
        [ForeignKey("EVALUATION_HAZARD_ID")]
        public List<T_HM_EVALUATE_RESULT_HAZARD_EMERGENCY_MEASURES> Nav_EvaluateHazardEmergencyMeasures { get; set; }
    }
}

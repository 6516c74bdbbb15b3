using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_RISK
    /// </summary>
    public class T_HM_EVALUATE_RISK : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// TYPE_ID
        /// </summary>
        public Guid? TYPE_ID { get; set; }

        /// <summary>
        /// RISK_PLACE
        /// </summary>
        public string RISK_PLACE { get; set; }

        /// <summary>
        /// LEVEL
        /// </summary>
        public FMDepartmentType LEVEL { get; set; }

        /// <summary>
        /// EVALUATE_L
        /// </summary>
        public decimal? EVALUATE_L { get; set; }

        /// <summary>
        /// EVALUATE_E
        /// </summary>
        public decimal? EVALUATE_E { get; set; }

        /// <summary>
        /// EVALUATE_C
        /// </summary>
        public decimal? EVALUATE_C { get; set; }

        /// <summary>
        /// EVALUATE_SCORE
        /// </summary>
        public decimal? EVALUATE_SCORE { get; set; }

        /// <summary>
        /// EVALUATE_LEVEL
        /// </summary>
        public EvaluateLevelEnum EVALUATE_LEVEL { get; set; }

        /// <summary>
        /// POST_LIABLE_ID
        /// </summary>
        public Guid? POST_LIABLE_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_LIABLE_ID
        /// </summary>
        public Guid? DEPARTMENT_LIABLE_ID { get; set; }

        /// <summary>
        /// MODIFY_TYPE
        /// </summary>
        public HMModifyEnum MODIFY_TYPE { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public int STATUS { get; set; }

        /// <summary>
        /// Nav_Area
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskWorkduty
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_WORKDUTY> Nav_EvaluateRiskWorkduty { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskEquipment
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_EQUIPMENT> Nav_EvaluateRiskEquipment { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskFacilities
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_FACILITIES> Nav_EvaluateRiskFacilities { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskIndividualMeasures
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES> Nav_EvaluateRiskIndividualMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskEngineeringMeasures
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES> Nav_EvaluateRiskEngineeringMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskManagementMeasures
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES> Nav_EvaluateRiskManagementMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskEducationMeasures
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_EDUCATION_MEASURES> Nav_EvaluateRiskEducationMeasures { get; set; }

        /// <summary>
        /// Nav_EvaluateRiskEmergencyMeasures
        /// </summary>
        [ForeignKey("EVALUATION_RISK_ID")]
        public List<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES> Nav_EvaluateRiskEmergencyMeasures { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_DepartmentLiable { get; set; }

        /// <summary>
        /// 责任岗位
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_PostLiable { get; set; }

        /// <summary>
        /// 来源部门（责任部门所属的部门）
        /// </summary>
        public Guid? SOURCE_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 来源部门
        /// </summary>
        [ForeignKey("SOURCE_DEPARTMENT_ID")]
        public T_FM_DEPARTMENT Nav_SourceDepartment { get; set; }

        /// <summary>
        /// 生产单元（FMProductionUnit 的值）
        /// </summary>
        public int MineType { get; set; }
    }
}

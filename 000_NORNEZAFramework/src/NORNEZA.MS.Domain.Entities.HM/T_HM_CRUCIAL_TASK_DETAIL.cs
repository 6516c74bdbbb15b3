using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_CRUCIAL_TASK_DETAIL
    /// </summary>
    public class T_HM_CRUCIAL_TASK_DETAIL : MesEntityBase
    {
        /// <summary>
        /// CRUCIAL_TASK_ANALYSIS_ID
        /// </summary>
        public Guid? CRUCIAL_TASK_ANALYSIS_ID { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// Nav_Area
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// EVALUATE_RISK_ID
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }

        /// <summary>
        /// Nav_EvaluateRisk
        /// </summary>
        public T_HM_EVALUATE_RISK Nav_EvaluateRisk { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// Nav_OperationStep
        /// </summary>
        [ForeignKey("OPERATION_STEP_ID")]
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// CYCLE_TYPE
        /// </summary>
        public OperationCycleTypeEnum CYCLE_TYPE { get; set; }

        /// <summary>
        /// SafeConfirmsStr
        /// </summary>
        [NotMapped]
        public string SafeConfirmsStr { get; set; }

        /// <summary>
        /// SafeMeasuresStr
        /// </summary>
        [NotMapped]
        public string SafeMeasuresStr { get; set; }

        /// <summary>
        /// DealMeasuresStr
        /// </summary>
        [NotMapped]
        public string DealMeasuresStr { get; set; }

        /// <summary>
        /// Nav_DetailRisk
        /// </summary>
        [ForeignKey("CRUCIAL_TASK_DETAIL_ID")]
        public List<T_HM_CRUCIAL_TASK_DETAIL_RISK> Nav_DetailRisk { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("CRUCIAL_TASK_ANALYSIS_DETAIL_ID")]
        public List<T_HM_CRUCIAL_ANALYSIS_FILE> Nav_Files { get; set; }
    }
}

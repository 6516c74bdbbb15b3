using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_LICENSE_ANALYSIS_DETAIL
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_DETAIL : MesEntityBase
    {
        /// <summary>
        /// LICENSE_ANALYSIS_ID
        /// </summary>
        public Guid? LICENSE_ANALYSIS_ID { get; set; }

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
        /// WORK_PERMIT_TYPE_ID
        /// </summary>
        public Guid? WORK_PERMIT_TYPE_ID { get; set; }

        /// <summary>
        /// Nav_WorkPermitType
        /// </summary>
        [ForeignKey("WORK_PERMIT_TYPE_ID")]
        public T_HM_WORK_PERMIT_TYPE Nav_WorkPermitType { get; set; }

        /// <summary>
        /// Nav_DetailRisk
        /// </summary>
        [ForeignKey("LICENSE_ANALYSIS_DETAIL_ID")]
        public List<T_HM_LICENSE_ANALYSIS_DETAIL_RISK> Nav_DetailRisk { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("LICENSE_ANALYSIS_DETAIL_ID")]
        public List<T_HM_LICENSE_ANALYSIS_FILE> Nav_Files { get; set; }


        /// <summary>
        /// 周期
        /// </summary>
        public OperationCycleTypeEnum CYCLE_TYPE { get; set; }


        /// <summary>
        /// 安全确认（以“；”“、”分隔）
        /// </summary>
        [NotMapped]
        public string SafeConfirmsStr { get; set; }


        /// <summary>
        /// 安全措施（以“；”“、”分隔）
        /// </summary>
        [NotMapped]
        public string SafeMeasuresStr { get; set; }


        /// <summary>
        /// 处置措施（以“；”“、”分隔）
        /// </summary>
        [NotMapped]
        public string DealMeasuresStr { get; set; }
    }
}

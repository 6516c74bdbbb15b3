using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// ANALYZE_ID
        /// </summary>
        public Guid? ANALYZE_ID { get; set; }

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
        /// IS_MAINTASK
        /// </summary>
        public WFDisableStatusEnum IS_MAINTASK { get; set; }

        /// <summary>
        /// CYCLE_TYPE
        /// </summary>
        public OperationCycleTypeEnum CYCLE_TYPE { get; set; }

        /// <summary>
        /// 作业任务分析
        /// </summary>
        public Guid? OPERATION_TASK_DISTINGUISH_ANALYZE_ID { get; set; }

        /// <summary>
        /// 危害
        /// </summary>
        public ICollection<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK> Nav_DetailRisk { get; set; }

        /// <summary>
        /// 分值
        /// </summary>
        public decimal? SCORE { get; set; }

        /// <summary>
        /// 辨识结果 H
        /// </summary>
        public Guid? DISTINGUISH_ANALYZE_H_ID { get; set; }

        /// <summary>
        /// 辨识结果 H
        /// </summary>
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_H Nav_DistinguishAnalyzeH { get; set; }

        /// <summary>
        /// 辨识结果 L
        /// </summary>
        public Guid? DISTINGUISH_ANALYZE_L_ID { get; set; }

        /// <summary>
        /// 辨识结果 L
        /// </summary>
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_L Nav_DistinguishAnalyzeL { get; set; }

        /// <summary>
        /// 辨识结果 E
        /// </summary>
        public Guid? DISTINGUISH_ANALYZE_E_ID { get; set; }

        /// <summary>
        /// 辨识结果 E
        /// </summary>
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_E Nav_DistinguishAnalyzeE { get; set; }

        /// <summary>
        /// 辨识结果 P
        /// </summary>
        public Guid? DISTINGUISH_ANALYZE_P_ID { get; set; }

        /// <summary>
        /// 辨识结果 P
        /// </summary>
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_P Nav_DistinguishAnalyzeP { get; set; }

        /// <summary>
        /// 辨识结果 R
        /// </summary>
        public Guid? DISTINGUISH_ANALYZE_R_ID { get; set; }

        /// <summary>
        /// 辨识结果 R
        /// </summary>
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_R Nav_DistinguishAnalyzeR { get; set; }
    }
}

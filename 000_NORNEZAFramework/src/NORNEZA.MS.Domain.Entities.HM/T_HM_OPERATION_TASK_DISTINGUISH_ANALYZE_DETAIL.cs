using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 动火作业辨识问题明细
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 作业任务分析
        /// </summary>
        public Guid? OPERATION_TASK_DISTINGUISH_ANALYZE_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// 作业许可类型
        /// </summary>
        public Guid? WORK_PERMIT_TYPE_ID { get; set; }

        /// <summary>
        /// 作业许可类型
        /// </summary>
        public T_HM_WORK_PERMIT_TYPE Nav_WorkPermitType { get; set; }

        /// <summary>
        /// 是否主任务
        /// </summary>
        public WFDisableStatusEnum IS_MAINTASK { get; set; }

        /// <summary>
        /// 周期
        /// </summary>
        public int CYCLE_TYPE { get; set; }

        /// <summary>
        /// 危害
        /// </summary>
        public ICollection<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK> Nav_DetailRisk { get; set; }

        /// <summary>
        /// 分值
        /// </summary>
        public decimal? SCORE { get; set; }
    }
}

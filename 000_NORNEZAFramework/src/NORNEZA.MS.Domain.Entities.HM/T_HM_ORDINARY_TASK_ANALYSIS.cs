using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_ORDINARY_TASK_ANALYSIS
    /// </summary>
    public class T_HM_ORDINARY_TASK_ANALYSIS : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        [ForeignKey("ORDINARY_TASK_ANALYSIS_ID")]
        public List<T_HM_ORDINARY_TASK_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public FOPreMeetingStatusEnum IS_PUBLISH { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [ForeignKey(nameof(CREATER_ID))]
        public T_FM_USER Nav_CreateUser { get; set; }

        /// <summary>
        /// 保存方式（SaveAndNotify 保存并通知）
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 驳回意见
        /// </summary>
        [NotMapped]
        public string CONTEXT { get; set; }

        /// <summary>
        /// 审批明细
        /// </summary>
        [NotMapped]
        public List<T_PF_APPROVE_DETAIL> Nav_ApproveDetails { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public DateTime? COMPLETE_DATE { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 分析人员
        /// </summary>
        public List<T_HM_ORDINARY_ANALYSIS_PERSON> Nav_OrdinaryAnalysisPerson { get; set; }

        /// <summary>
        /// 作业任务分析
        /// </summary>
        public Guid? OPERATION_ANALYZE_ID { get; set; }

        /// <summary>
        /// 作业任务分析
        /// </summary>
        public T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE Nav_OperationAnalyze { get; set; }
    }
}

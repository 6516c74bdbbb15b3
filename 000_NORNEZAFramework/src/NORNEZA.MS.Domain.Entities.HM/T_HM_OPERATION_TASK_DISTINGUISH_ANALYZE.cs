using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_AnalyzeDetails
        /// </summary>
        [ForeignKey("OPERATION_TASK_DISTINGUISH_ANALYZE_ID")]
        public List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL> Nav_AnalyzeDetails { get; set; }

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
        /// 完成时间
        /// </summary>
        public DateTime? COMPLETION_TIME { get; set; }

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
        public List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER> Nav_Users { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_FILE> Nav_AnalyzeFiles { get; set; }
    }
}

using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 任务表。记录部门的年度 安全风险辨识评估活动计划、会议内容等
    /// </summary>
    public class T_HM_RISK_TASK : MesEntityBase
    {

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 审批编码
        /// </summary>
        public string APPROVECODE { get; set; }

        /// <summary>
        /// 评价计划
        /// </summary>
        public Guid? PLAN_ID { get; set; }

        /// <summary>
        /// 辨识要求
        /// </summary>
        public Guid? REQUEST_ID { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        public Guid? INITIATING_DEPARTMENT { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? START_TIME { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public string LEVEL { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public Guid? LIABLE_USER_ID { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public T_FM_USER Nav_LiableUser { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public FOPreMeetingStatusEnum STATUS { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<T_HM_RISK_TASK_DETAIL> Nav_Detail { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_HM_RISK_TASK_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public List<T_HM_RISK_TASK_AREA> Nav_Areas { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public List<T_HM_RISK_TASK_IDENTIFYING> Nav_Identifyings { get; set; }

        /// <summary>
        /// 保存方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }
    }
}

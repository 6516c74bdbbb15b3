using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急演练活动记录
    /// </summary>
    public class T_CM_DRILL_RECORD : MesEntityBase
    {
        /// <summary>
        /// 评估主题
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 应急演练名称
        /// </summary>
        public Guid NAME_ID { get; set; }

        /// <summary>
        /// 演练时间
        /// </summary>
        public DateTime? TIME { get; set; }

        /// <summary>
        /// 演练地点
        /// </summary>
        public string PLACE { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 审批
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// 评估人
        /// </summary>
        public List<T_CM_DRILL_RECORD_USER_ESTIMATE> Nav_ListUserEstimate { get; set; }

        /// <summary>
        /// 内部参与演练单位
        /// </summary>
        public List<T_CM_DRILL_RECORD_DEPARTMENT> Nav_ListDepartment { get; set; }

        /// <summary>
        /// 演练总结要求
        /// </summary>
        public List<T_CM_DRILL_SUMMARY_REQUIREMENT> Nav_ListSummaryRequirement { get; set; }

        /// <summary>
        /// 演练总结报告
        /// </summary>
        public List<T_CM_DRILL_RECORD_SUMMARY_FILE> Nav_FilesSummary { get; set; }

        /// <summary>
        /// 演练记录附件
        /// </summary>
        public List<T_CM_DRILL_RECORD_FILE> Nav_FilesRecord { get; set; }

        /// <summary>
        /// 演练标准附件
        /// </summary>
        public List<T_CM_DRILL_RECORD_STANDER_FILE> Nav_FilesStander { get; set; }
    }
}

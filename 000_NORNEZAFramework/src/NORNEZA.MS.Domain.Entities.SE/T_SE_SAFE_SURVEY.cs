using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_SAFE_SURVEY
    /// </summary>
    public class T_SE_SAFE_SURVEY : MesEntityBase
    {

        /// <summary>
        /// 状态
        /// </summary>
        public SESafeSurveyStatus STATUS { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        public Guid? LAUNCH_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }


        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }


        /// <summary>
        /// 发起时间
        /// </summary>
        public DateTime? LAUNCH_TIME { get; set; }


        /// <summary>
        /// 发起人
        /// </summary>
        public Guid LAUNCH_USER_ID { get; set; }


        /// <summary>
        /// 发起人
        /// </summary>
        public T_FM_USER Nav_LaunchUser { get; set; }


        /// <summary>
        /// 发起部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_LaunchDepartment { get; set; }


        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? END_TIME { get; set; }


        /// <summary>
        /// 操作
        /// </summary>
        public string PUBLISH { get; set; }


        /// <summary>
        /// 调查任务
        /// </summary>
        public Guid? TASK_ID { get; set; }


        /// <summary>
        /// 参与部门
        /// </summary>
        public List<T_SE_SAFE_SURVEY_LIST_DEPARTMENT> Nav_JoinDepartment { get; set; }


        /// <summary>
        /// 调查内容
        /// </summary>
        public List<T_SE_SAFE_SURVEY_LIST_POINT> Nav_Points { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SE_SAFE_SURVEY_LIST_FILE> Nav_Files { get; set; }


        /// <summary>
        /// 试卷
        /// </summary>
        public List<T_SE_SAFE_SURVEY_LIST_PAPER> Nav_Papers { get; set; }
    }
}

using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_SURVEY
    /// </summary>
    public class T_SE_TRAIN_SURVEY : MesEntityBase
    {
    

        /// <summary>
        /// 状态
        /// </summary>
        public SETrainSurveyStatus STATUS { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? END_TIME { get; set; }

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
        [ForeignKey(nameof(LAUNCH_USER_ID))]
        public T_FM_USER Nav_LaunchUser { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        public Guid? LAUNCH_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        [ForeignKey(nameof(LAUNCH_DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_LaunchDepartment { get; set; }

        /// <summary>
        /// 待办
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 参与部门
        /// </summary>
        public List<T_SE_TRAIN_SURVEY_JOIN_DEPARTMENT> Nav_JoinDepartment { get; set; }

        /// <summary>
        /// 调查内容
        /// </summary>
        public List<T_SE_TRAIN_SURVEY_POINT> Nav_Points { get; set; }

        /// <summary>
        /// 个人需求
        /// </summary>
        public List<T_SE_TRAIN_SURVEY_LIST_DEMAND> Nav_Demands { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }
    }
}

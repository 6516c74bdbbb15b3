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
    /// T_SE_YEAR_TRAIN_PLAN_DETAIL
    /// </summary>
    public class T_SE_YEAR_TRAIN_PLAN_DETAIL : MesEntityBase
    {
    

        /// <summary>
        /// 年度培训计划
        /// </summary>
        public Guid YEAR_TRAIN_PLAN_ID { get; set; }

        /// <summary>
        /// 年度培训计划
        /// </summary>
        [ForeignKey(nameof(YEAR_TRAIN_PLAN_ID))]
        public T_SE_YEAR_TRAIN_PLAN Nav_YearTrainPlan { get; set; }

        /// <summary>
        /// 培训名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public int MOON { get; set; }

        /// <summary>
        /// 是否已发通知
        /// </summary>
        public int SEND { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        public Guid? RESPONSIBILITY_DEP_ID { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        [ForeignKey(nameof(RESPONSIBILITY_DEP_ID))]
        public T_FM_DEPARTMENT Nav_ResponsibilityDep { get; set; }

        /// <summary>
        /// 责任人
        /// </summary>
        public Guid? RESPONSIBILITY_USER_ID { get; set; }

        /// <summary>
        /// 责任人
        /// </summary>
        [ForeignKey(nameof(RESPONSIBILITY_USER_ID))]
        public T_FM_USER Nav_ResponsibilityUser { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        public Guid? TYPE_ID { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        [ForeignKey(nameof(TYPE_ID))]
        public T_SE_TRAIN_TYPE_ENUM Nav_TrainTypeEnum { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        public Guid? CHECK_TYPE_ID { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        [ForeignKey(nameof(CHECK_TYPE_ID))]
        public T_SE_TRAIN_CHECK_TYPE_ENUM Nav_TrainCheckTypeEnum { get; set; }

        /// <summary>
        /// 培训级别
        /// </summary>
        public BaseData.Domain.Enums.FMDepartmentType? LEVEL { get; set; }

        /// <summary>
        /// 培训地点
        /// </summary>
        public string ADDRESS { get; set; }

        /// <summary>
        /// 培训老师
        /// </summary>
        public string TEACHER { get; set; }

        /// <summary>
        /// 培训形式
        /// </summary>
        public string TRAIN_MODEL { get; set; }

        /// <summary>
        /// 培训内容
        /// </summary>
        public List<T_SE_YEAR_TRAIN_PLAN_CONTENT> Nav_YearTrainPlanContent { get; set; }
    }
}

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_TRAIN_NOTIFY】
    /// </summary>
    public class T_SE_TRAIN_NOTIFY : MesEntityBase
    {
    

        /// <summary>
        /// 编号
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 培训名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public SETrainNotifyStatus STATUS { get; set; }

        /// <summary>
        /// 发起时间
        /// </summary>
        public DateTime? LAUNCH_TIME { get; set; }

        /// <summary>
        /// 发起人
        /// </summary>
        public Guid? LAUNCH_USER_ID { get; set; }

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
        /// 培训类型
        /// </summary>
        public Guid? TRAIN_TYPE { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        [ForeignKey(nameof(TRAIN_TYPE))]
        public T_SE_TRAIN_TYPE_ENUM Nav_TrainType { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        public Guid? CHECK_TYPE_ID { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        [ForeignKey(nameof(CHECK_TYPE_ID))]
        public T_SE_TRAIN_CHECK_TYPE_ENUM Nav_TrainCheckType { get; set; }

        /// <summary>
        /// 培训开始时间
        /// </summary>
        public DateTime? TRAIN_START_TIME { get; set; }

        /// <summary>
        /// 培训结束时间
        /// </summary>
        public DateTime? TRAIN_END_TIME { get; set; }

        /// <summary>
        /// 培训时长
        /// </summary>
        public int HOURS { get; set; }

        /// <summary>
        /// 触发培训记录
        /// </summary>
        public bool CREATE_NOTIFY_RECORD { get; set; }

        /// <summary>
        /// 记录人
        /// </summary>
        public Guid? RECORD_USER_ID { get; set; }

        /// <summary>
        /// 原培训通知（转训）
        /// </summary>
        public Guid? ORIGINAL_NOTIFY_ID { get; set; }

        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 培训内容
        /// </summary>
        public List<T_SE_TRAIN_NOTIFY_CONTENT_REL> Nav_TrainContentList { get; set; }

        /// <summary>
        /// 培训人员
        /// </summary>
        public List<T_SE_TRAIN_NOTIFY_PERSONS> Nav_TrainUserList { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SE_TRAIN_NOTIFY_FILE> Nav_Files { get; set; }
    

        /// <summary>
        /// 培训级别
        /// </summary>
        public BaseData.Domain.Enums.FMDepartmentType? LEVEL { get; set; }

        /// <summary>
        /// 培训地点
        /// </summary>
        public string TRAIN_ADDR { get; set; }

        /// <summary>
        /// 培训老师
        /// </summary>
        public string TRAIN_TEACHER { get; set; }

        /// <summary>
        /// 培训形式
        /// </summary>
        public string TRAIN_MODEL { get; set; }

        /// <summary>
        /// 是否需要培训效果评估
        /// </summary>
        public SETrainNeedSuvey NEED_EVALUATION { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }


        /// <summary>
        /// 培训计划
        /// </summary>
        public string TRAIN_PLAN { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using System.Collections.Generic;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 三级安全教育卡
    /// </summary>
    public class T_SE_THREE_LEVEL_SAFE_EDU_CARD : MesEntityBase
    {
    

        /// <summary>
        /// 受教育人
        /// </summary>
        public Guid? USER_ID { get; set; }


        /// <summary>
        /// 受教育人
        /// </summary>
        [ForeignKey(nameof(USER_ID))]
        public T_FM_USER Nav_User { get; set; }


        /// <summary>
        /// 身份证号码
        /// </summary>
        public string ID_CARD_NUMBER { get; set; }


        /// <summary>
        /// 入职时间
        /// </summary>
        public DateTime? IN_TIME { get; set; }


        /// <summary>
        /// 所属单位
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }


        /// <summary>
        /// 所属单位
        /// </summary>
        [ForeignKey(nameof(DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_Department { get; set; }


        /// <summary>
        /// 岗位
        /// </summary>
        public Guid? POST_ID { get; set; }


        /// <summary>
        /// 制定人
        /// </summary>
        public Guid? LAUNCH_USER_ID { get; set; }


        /// <summary>
        /// 制定人
        /// </summary>
        [ForeignKey(nameof(LAUNCH_USER_ID))]
        public T_FM_USER Nav_LaunchUser { get; set; }


        /// <summary>
        /// 制定人部门
        /// </summary>
        public Guid? LAUNCH_DEPARTMENT_ID { get; set; }


        /// <summary>
        /// 制定人部门
        /// </summary>
        [ForeignKey(nameof(LAUNCH_DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_LaunchDepartment { get; set; }


        /// <summary>
        /// 制定时间
        /// </summary>
        public DateTime? LAUNCH_TIME { get; set; }


        /// <summary>
        /// 状态
        /// </summary>
        public SEThreeLevelSafeTrainStatus STATUS { get; set; }


        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }


        /// <summary>
        /// 培训记录
        /// </summary>
        public List<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD> Nav_TrainRecordList { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }
    }
}

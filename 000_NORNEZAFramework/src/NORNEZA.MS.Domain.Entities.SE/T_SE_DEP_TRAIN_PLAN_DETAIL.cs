using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_DEP_TRAIN_PLAN_DETAIL
    /// </summary>
    public class T_SE_DEP_TRAIN_PLAN_DETAIL : MesEntityBase
    {
    

        /// <summary>
        /// 部门培训计划
        /// </summary>
        public Guid DEP_TRAIN_PLAN_ID { get; set; }

        /// <summary>
        /// 部门培训计划
        /// </summary>
        [ForeignKey(nameof(DEP_TRAIN_PLAN_ID))]
        public T_SE_DEP_TRAIN_PLAN Nav_DepTrainPlan { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        public Guid? TRAIN_CHECK_TYPE_ID { get; set; }

        /// <summary>
        /// 考核方式
        /// </summary>
        [ForeignKey(nameof(TRAIN_CHECK_TYPE_ID))]
        public T_SE_TRAIN_CHECK_TYPE_ENUM Nav_TrainCheckTypeEnum { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        public Guid? TRAIN_TYPE_ID { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        [ForeignKey(nameof(TRAIN_TYPE_ID))]
        public T_SE_TRAIN_TYPE_ENUM Nav_TrainTypeEnum { get; set; }

        /// <summary>
        /// 培训内容
        /// </summary>
        public List<T_SE_DEP_TRAIN_PLAN_CONTENT> Nav_DepTrainPlanContent { get; set; }
    }
}

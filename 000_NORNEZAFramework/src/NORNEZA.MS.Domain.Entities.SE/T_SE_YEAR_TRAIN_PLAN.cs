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
    /// T_SE_YEAR_TRAIN_PLAN
    /// </summary>
    public class T_SE_YEAR_TRAIN_PLAN : MesEntityBase
    {
    

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 发送部门
        /// </summary>
        public List<T_SE_YEAR_TRAIN_PLAN_DEPARTMENT> Nav_YearTrainPlanDepartment { get; set; }

        /// <summary>
        /// 培训项
        /// </summary>
        public List<T_SE_YEAR_TRAIN_PLAN_DETAIL> Nav_YearTrainPlanDetail { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SE_YEAR_TRAIN_PLAN_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        public Guid? LAUNCH_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public string PLAN_NAME { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }
    }
}

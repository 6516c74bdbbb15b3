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
    /// T_SE_YEAR_TRAIN_PLAN_DEPARTMENT
    /// </summary>
    public class T_SE_YEAR_TRAIN_PLAN_DEPARTMENT : MesEntityBase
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
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        [ForeignKey(nameof(DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_Department { get; set; }
    }
}

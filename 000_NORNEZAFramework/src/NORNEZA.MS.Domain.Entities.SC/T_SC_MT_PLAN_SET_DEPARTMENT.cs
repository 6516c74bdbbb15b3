using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_PLAN_SET_DEPARTMENT
    /// </summary>
    public class T_SC_MT_PLAN_SET_DEPARTMENT : MesEntityBase
    {
    

        /// <summary>
        /// 计划设置
        /// </summary>
        public Guid? PLAN_SET_ID { get; set; }

        /// <summary>
        /// 计划设置
        /// </summary>
        [ForeignKey(nameof(PLAN_SET_ID))]
        public T_SC_MT_PLAN_SET Nav_PlanSet { get; set; }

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

using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 年度应急演练计划明细
    /// </summary>
    public class T_CM_DRILL_PLAN_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 计划
        /// </summary>
        public Guid? PLAN_ID { get; set; }

        /// <summary>
        /// 应急演练名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 应急演练时间
        /// </summary>
        public DateTime? DRLL_DATE { get; set; }

        /// <summary>
        /// 组织演练部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 责任人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 演练方案触发时间
        /// </summary>
        public DateTime? TRIGGER_TIME { get; set; }

        /// <summary>
        /// 计划
        /// </summary>
        public T_CM_DRILL_PLAN Nav_PLAN { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急管理配置
    /// </summary>
    public class T_CM_CONFIG : MesEntityBase
    {
        /// <summary>
        /// 演练计划触发时间
        /// </summary>
        public DateTime? DRILL_PLAN_TRIGGER_TIME { get; set; }

        /// <summary>
        /// 应急事件触发时间
        /// </summary>
        public DateTime? URGENT_EVENT_TRIGGER_TIME { get; set; }

        /// <summary>
        /// 装备需求调查结束时间
        /// </summary>
        public DateTime? DEMAND_SURVEY_END_TIME { get; set; }

        /// <summary>
        /// 默认负责部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 默认负责岗位
        /// </summary>
        public Guid? POST_ID { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 年度应急演练计划
    /// </summary>
    public class T_CM_DRILL_PLAN : MesEntityBase
    {
        /// <summary>
        /// 制定部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int YEAR { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 审批
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// 计划明细
        /// </summary>
        public List<T_CM_DRILL_PLAN_DETAIL> Nav_listPlanDetail { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 危害辨识任务
    /// </summary>
    public class T_HM_HAZARD_TASK : MesEntityBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        public Guid? INITIATING_DEPARTMENT { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime START_TIME { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime END_TIME { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public string LEVEL { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public Guid? LIABLE_USER_ID { get; set; }

        /// <summary>
        /// 评价计划
        /// </summary>
        public Guid? PLAN_ID { get; set; }
    }
}

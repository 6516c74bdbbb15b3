using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_TASK_AREA
    /// </summary>
    public class T_HM_RISK_TASK_AREA : MesEntityBase
    {

        /// <summary>
        /// 任务
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// 任务
        /// </summary>
        public T_HM_RISK_TASK Nav_Task { get; set; }
    }
}

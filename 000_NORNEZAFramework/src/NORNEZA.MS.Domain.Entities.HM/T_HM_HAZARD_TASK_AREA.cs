using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM任务区域
    /// </summary>
    public class T_HM_HAZARD_TASK_AREA : MesEntityBase
    {
        /// <summary>
        /// 任务
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }
    }
}

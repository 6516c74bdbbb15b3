using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业前危害辨识-任务辨识
    /// </summary>
    public class T_HM_HAZARD_TASK_IDENTIFYING : MesEntityBase
    {
        /// <summary>
        /// 任务
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }
    }
}

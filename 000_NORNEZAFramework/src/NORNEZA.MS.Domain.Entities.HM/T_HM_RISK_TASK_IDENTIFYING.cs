using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_TASK_IDENTIFYING
    /// </summary>
    public class T_HM_RISK_TASK_IDENTIFYING : MesEntityBase
    {

        /// <summary>
        /// 任务
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }

        /// <summary>
        /// 任务
        /// </summary>
        public T_HM_RISK_TASK Nav_Task { get; set; }
    }
}

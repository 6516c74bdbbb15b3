using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OPERATION_TASK_DISTINGUISH_USER
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_USER : MesEntityBase
    {
        /// <summary>
        /// 作业任务识别（Nav_Users / Nav_DistinguishDetails 的外键）
        /// </summary>
        public Guid? OPERATION_TASK_DISTINGUISH_ID { get; set; }
    }
}

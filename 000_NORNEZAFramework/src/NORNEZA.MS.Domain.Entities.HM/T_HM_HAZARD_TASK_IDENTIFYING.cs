using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业前危害辨识-任务辨识
    /// </summary>
    public class T_HM_HAZARD_TASK_IDENTIFYING : MesEntityBase
    {
        /// <summary>
        /// TASK_ID
        /// </summary>
        public Guid? TASK_ID { get; set; }


        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }


        /// <summary>
        /// Nav_Identifying
        /// </summary>
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }


        /// <summary>
        /// Nav_Task
        /// </summary>
        [ForeignKey("TASK_ID")]
        public T_HM_HAZARD_TASK Nav_Task { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM任务区域
    /// </summary>
    public class T_HM_HAZARD_TASK_AREA : MesEntityBase
    {
        /// <summary>
        /// TASK_ID
        /// </summary>
        public Guid? TASK_ID { get; set; }


        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }


        /// <summary>
        /// Nav_Area
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }


        /// <summary>
        /// Nav_Task
        /// </summary>
        [ForeignKey("TASK_ID")]
        public T_HM_HAZARD_TASK Nav_Task { get; set; }
    }
}

using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_TASK_AREA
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

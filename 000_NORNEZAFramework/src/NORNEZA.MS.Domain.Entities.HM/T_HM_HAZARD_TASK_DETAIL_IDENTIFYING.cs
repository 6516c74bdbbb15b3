using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_TASK_DETAIL_IDENTIFYING
    /// </summary>
    public class T_HM_HAZARD_TASK_DETAIL_IDENTIFYING : MesEntityBase
    {
        /// <summary>
        /// TASK_DETAIL_ID
        /// </summary>
        public Guid? TASK_DETAIL_ID { get; set; }

        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// Nav_Identifying
        /// </summary>
        [ForeignKey("IDENTIFYING_ID")]
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }
    }
}

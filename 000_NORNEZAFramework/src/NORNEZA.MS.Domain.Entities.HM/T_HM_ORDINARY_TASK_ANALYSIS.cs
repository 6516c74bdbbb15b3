using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_ORDINARY_TASK_ANALYSIS
    /// </summary>
    public class T_HM_ORDINARY_TASK_ANALYSIS : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        [ForeignKey("ORDINARY_TASK_ANALYSIS_ID")]
        public List<T_HM_ORDINARY_TASK_DETAIL> Nav_Details { get; set; }
    }
}

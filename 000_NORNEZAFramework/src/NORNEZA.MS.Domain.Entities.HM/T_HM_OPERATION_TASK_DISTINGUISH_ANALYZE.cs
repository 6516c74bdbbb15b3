using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_AnalyzeDetails
        /// </summary>
        [ForeignKey("OPERATION_TASK_DISTINGUISH_ANALYZE_ID")]
        public List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL> Nav_AnalyzeDetails { get; set; }
    }
}

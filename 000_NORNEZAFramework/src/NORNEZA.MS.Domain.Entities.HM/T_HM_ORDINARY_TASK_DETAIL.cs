using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_ORDINARY_TASK_DETAIL
    /// </summary>
    public class T_HM_ORDINARY_TASK_DETAIL : MesEntityBase
    {
        /// <summary>
        /// ORDINARY_TASK_ANALYSIS_ID
        /// </summary>
        public Guid? ORDINARY_TASK_ANALYSIS_ID { get; set; }
    }
}

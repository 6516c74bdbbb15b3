using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_LICENSE_ANALYSIS_DETAIL
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_DETAIL : MesEntityBase
    {
        /// <summary>
        /// LICENSE_ANALYSIS_ID
        /// </summary>
        public Guid? LICENSE_ANALYSIS_ID { get; set; }
    }
}

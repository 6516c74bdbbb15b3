using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_INDIVIDUAL_MEASURES
    /// </summary>
    public class T_HM_INDIVIDUAL_MEASURES : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}

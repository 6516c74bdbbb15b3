using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATE_REQUIREMENT
    /// </summary>
    public class T_HM_EVALUATE_REQUIREMENT : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}

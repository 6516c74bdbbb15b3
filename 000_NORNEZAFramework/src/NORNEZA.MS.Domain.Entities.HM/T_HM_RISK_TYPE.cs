using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_RISK_TYPE
    /// </summary>
    public class T_HM_RISK_TYPE : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}

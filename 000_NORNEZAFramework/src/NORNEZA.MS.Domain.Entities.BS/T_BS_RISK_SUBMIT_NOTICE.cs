using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// T_BS_RISK_SUBMIT_NOTICE
    /// </summary>
    public class T_BS_RISK_SUBMIT_NOTICE : MesEntityBase
    {
        /// <summary>
        /// RISK_SUBMIT_ID
        /// </summary>
        public Guid? RISK_SUBMIT_ID { get; set; }
    }
}

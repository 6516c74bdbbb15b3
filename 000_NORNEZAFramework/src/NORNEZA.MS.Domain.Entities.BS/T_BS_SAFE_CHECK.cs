using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// T_BS_SAFE_CHECK
    /// </summary>
    public class T_BS_SAFE_CHECK : MesEntityBase
    {
        /// <summary>
        /// APPROVE_CHECKAUDIT_ID
        /// </summary>
        public Guid? APPROVE_CHECKAUDIT_ID { get; set; }

        /// <summary>
        /// APPROVE_ID
        /// </summary>
        public Guid? APPROVE_ID { get; set; }
    }
}

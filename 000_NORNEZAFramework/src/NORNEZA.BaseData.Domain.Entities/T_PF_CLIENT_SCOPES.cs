using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_CLIENT_SCOPES
    /// </summary>
    public class T_PF_CLIENT_SCOPES : MesEntityBase
    {
        /// <summary>
        /// DATA_CHANNEL_ID
        /// </summary>
        public Guid? DATA_CHANNEL_ID { get; set; }

        /// <summary>
        /// SCOPE_ID
        /// </summary>
        public Guid? SCOPE_ID { get; set; }
    }
}

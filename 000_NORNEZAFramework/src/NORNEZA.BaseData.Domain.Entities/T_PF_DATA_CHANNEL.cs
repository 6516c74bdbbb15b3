using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_DATA_CHANNEL
    /// </summary>
    public class T_PF_DATA_CHANNEL : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// APP_ID
        /// </summary>
        public string APP_ID { get; set; }

        /// <summary>
        /// SECURITY_KEY
        /// </summary>
        public string SECURITY_KEY { get; set; }

        /// <summary>
        /// LIFE_TIME
        /// </summary>
        public int LIFE_TIME { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// Nav_ClientScopes
        /// </summary>
        public List<T_PF_CLIENT_SCOPES> Nav_ClientScopes { get; set; }
    }
}

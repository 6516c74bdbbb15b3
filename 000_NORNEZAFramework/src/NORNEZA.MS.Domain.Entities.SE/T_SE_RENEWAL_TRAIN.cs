using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_RENEWAL_TRAIN】
    /// </summary>
    public class T_SE_RENEWAL_TRAIN : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// CERTIFICATE_CODE
        /// </summary>
        public string CERTIFICATE_CODE { get; set; }

        /// <summary>
        /// CERTIFICATE_NAME
        /// </summary>
        public string CERTIFICATE_NAME { get; set; }
    }
}

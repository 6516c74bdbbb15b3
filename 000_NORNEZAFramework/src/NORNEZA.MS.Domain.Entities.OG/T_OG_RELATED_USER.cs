using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 【T_OG_RELATED_USER】
    /// </summary>
    public class T_OG_RELATED_USER : MesEntityBase
    {

        /// <summary>
        /// CERTIFICATE_NUMBER
        /// </summary>
        public string CERTIFICATE_NUMBER { get; set; }

        /// <summary>
        /// CERTIFICATE_NAME
        /// </summary>
        public string CERTIFICATE_NAME { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}

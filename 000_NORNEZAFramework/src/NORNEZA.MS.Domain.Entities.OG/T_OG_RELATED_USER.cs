using NORNEZA.BaseData.Domain.Entities.FM;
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

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// RELATED_ID
        /// </summary>
        public Guid? RELATED_ID { get; set; }

        /// <summary>
        /// Nav_Signs
        /// </summary>
        public List<T_OG_RELATED_USER_SIGN> Nav_Signs { get; set; }


        /// <summary>
        /// 保险
        /// </summary>
        public List<T_OG_RELATED_USER_INSURANCE> Nav_Insurances { get; set; }


        /// <summary>
        /// 体检
        /// </summary>
        public List<T_OG_RELATED_USER_HEALTH> Nav_Healths { get; set; }
    }
}

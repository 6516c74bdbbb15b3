using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_VERSION_MANAGE
    /// </summary>
    public class T_PF_VERSION_MANAGE : MesEntityBase
    {
        /// <summary>
        /// VERSION
        /// </summary>
        public string VERSION { get; set; }

        /// <summary>
        /// VERSION_NO
        /// </summary>
        public string VERSION_NO { get; set; }

        /// <summary>
        /// VERSION_ZH
        /// </summary>
        public string VERSION_ZH { get; set; }

        /// <summary>
        /// CONTENT
        /// </summary>
        public string CONTENT { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FORM
    /// </summary>
    public class T_PF_FORM : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// TABLE_NAME
        /// </summary>
        public string TABLE_NAME { get; set; }

        /// <summary>
        /// URI
        /// </summary>
        public string URI { get; set; }

        public int FORM_TYPE { get; set; }

        public int PLATFORM_TYPE { get; set; }

        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string ICON { get; set; }
    }
}

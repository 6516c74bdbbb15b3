using System.ComponentModel.DataAnnotations.Schema;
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
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }

        /// <summary>
        /// 机构（不绑定外键：复制时只清空）
        /// </summary>
        [NotMapped]
        public NORNEZA.BaseData.Domain.Entities.FM.T_FM_ORGANIZATION Nav_Org { get; set; }
    }
}

using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_EDIT_COLUMN
    /// </summary>
    public class T_PF_EDIT_COLUMN : MesEntityBase
    {
        public bool IS_RULE { get; set; }



        public Guid? PAGE_EDIT_ID { get; set; }



        public string LABEL { get; set; }



        public string SHOW_FORM_CODE { get; set; }

        /// <summary>
        /// ENUM
        /// </summary>
        public string ENUM { get; set; }

        /// <summary>
        /// IS_DEFAULT
        /// </summary>
        public bool IS_DEFAULT { get; set; }

        /// <summary>
        /// PAGE_EDIT_PANEL_ID
        /// </summary>
        public Guid? PAGE_EDIT_PANEL_ID { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}

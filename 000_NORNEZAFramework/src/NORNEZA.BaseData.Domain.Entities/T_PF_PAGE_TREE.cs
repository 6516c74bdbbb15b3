using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_TREE
    /// </summary>
    public class T_PF_PAGE_TREE : MesEntityBase
    {
        public Guid? PAGE_FORM_ID { get; set; }

        /// <summary>
        /// 树的列
        /// </summary>
        public List<T_PF_TREE_COLUMN> Nav_Columns { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}

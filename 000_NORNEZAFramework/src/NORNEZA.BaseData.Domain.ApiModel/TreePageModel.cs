using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TreePageModel
    /// </summary>
    public class TreePageModel
    {

        /// <summary>
        /// 表单
        /// </summary>
        public T_PF_FORM Nav_Form { get; set; }

        /// <summary>
        /// 树
        /// </summary>
        public T_PF_PAGE_TREE Nav_PageTree { get; set; }

        /// <summary>
        /// 树的列
        /// </summary>
        public IEnumerable<T_PF_TREE_COLUMN> Nav_Columns { get; set; }

        /// <summary>
        /// 按钮
        /// </summary>
        public IEnumerable<T_PF_BTN> Nav_Btns { get; set; }

        /// <summary>
        /// 图片过滤
        /// </summary>
        public List<T_PF_PIC_FILTER> Nav_PicFilter { get; set; }
    }
}

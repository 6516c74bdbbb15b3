using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TableModel
    /// </summary>
    public class TableModel
    {
        /// <summary>
        /// 表格
        /// </summary>
        public T_PF_PAGE_TABLE PageTable { get; set; }

        /// <summary>
        /// 是否有下级表格
        /// </summary>
        public bool HasChildren { get; set; }

        /// <summary>
        /// 列（按序号）
        /// </summary>
        public List<T_PF_COLUMN> Nav_Columns { get; set; }

        /// <summary>
        /// 表格参数
        /// </summary>
        public List<T_PF_TABLE_PARAMS> TableParams { get; set; }

        /// <summary>
        /// 表格按钮
        /// </summary>
        public List<T_PF_BTN> Btns { get; set; }

        /// <summary>
        /// 行按钮
        /// </summary>
        public List<T_PF_BTN> RowBtns { get; set; }

        /// <summary>
        /// 表单
        /// </summary>
        public T_PF_FORM Nav_Form { get; set; }

        /// <summary>
        /// 显示的面板
        /// </summary>
        public List<T_PF_PAGE_TABLE_PANEL> Nav_TablePanels { get; set; }
    }
}

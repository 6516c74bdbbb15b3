using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EditPageDetailModel
    /// </summary>
    public class EditPageDetailModel
    {
        /// <summary>
        /// 单页编辑
        /// </summary>
        public T_PF_PAGE_EDIT Nav_PageEdit { get; set; }

        /// <summary>
        /// 编辑列
        /// </summary>
        public List<T_PF_EDIT_COLUMN> Nav_Columns { get; set; }

        /// <summary>
        /// 按钮
        /// </summary>
        public List<T_PF_BTN> Nav_Btns { get; set; }

        /// <summary>
        /// 面板
        /// </summary>
        public List<T_PF_PAGE_EDIT_PANEL> Nav_EditPanels { get; set; }

        /// <summary>
        /// 是否有下级单页编辑
        /// </summary>
        public bool HasChildren { get; set; }

        /// <summary>
        /// 自主单页编辑起的导航属性路径（以 . 分隔）
        /// </summary>
        public string NavFields { get; set; }

        /// <summary>
        /// 上级单页编辑（不序列化，避免循环）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public EditPageDetailModel Nav_ParentPageDetailModel { get; set; }

        /// <summary>
        /// 直接下级单页编辑
        /// </summary>
        public List<EditPageDetailModel> Nav_SubPageEdits { get; set; } = new List<EditPageDetailModel>();
    }
}

using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EditPageModel
    /// </summary>
    public class EditPageModel
    {
        /// <summary>
        /// 表单
        /// </summary>
        public T_PF_FORM Nav_Form { get; set; }

        /// <summary>
        /// 主单页编辑
        /// </summary>
        public EditPageDetailModel Nav_PageEdit { get; set; }

        /// <summary>
        /// 下级单页编辑（各级）
        /// </summary>
        public List<EditPageDetailModel> Nav_SubPageEdits { get; set; } = new List<EditPageDetailModel>();
    }
}

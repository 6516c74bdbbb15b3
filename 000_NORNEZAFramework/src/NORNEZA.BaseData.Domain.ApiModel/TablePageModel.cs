using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TablePageModel
    /// </summary>
    public class TablePageModel
    {
        /// <summary>
        /// 表单
        /// </summary>
        public T_PF_FORM Nav_Form { get; set; }

        /// <summary>
        /// 表格
        /// </summary>
        public List<T_PF_PAGE_TABLE> Nav_Tables { get; set; }
    }
}

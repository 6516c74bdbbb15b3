using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TableUserCustomInfoModel
    /// </summary>
    public class TableUserCustomInfoModel
    {
        /// <summary>
        /// 用户隐藏的列
        /// </summary>
        public List<T_PF_COLUMN> Nav_CustomHiddenCols { get; set; }

        /// <summary>
        /// 用户自定义的列
        /// </summary>
        public List<T_FM_USER_C_C_TABLE_COL> Nav_CustomCols { get; set; }

        /// <summary>
        /// 默认分页大小
        /// </summary>
        public int DefaultPageSize { get; set; }
    }
}

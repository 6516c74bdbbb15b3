using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EditUserCustomInfoModel
    /// </summary>
    public class EditUserCustomInfoModel
    {
        /// <summary>
        /// 用户隐藏的编辑列
        /// </summary>
        public List<T_FM_USER_C_C_EDIT_H_COL> Nav_CustomHiddenEditCols { get; set; }

        /// <summary>
        /// 用户自定义的编辑列
        /// </summary>
        public List<T_FM_USER_C_C_EDIT_COL> Nav_CustomCols { get; set; }
    }
}

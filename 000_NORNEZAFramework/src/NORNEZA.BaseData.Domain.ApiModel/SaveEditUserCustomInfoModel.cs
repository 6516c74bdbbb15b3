using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// SaveEditUserCustomInfoModel
    /// </summary>
    public class SaveEditUserCustomInfoModel
    {
        /// <summary>
        /// 组织ID
        /// </summary>
        public Guid? OrgId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// 单页编辑ID
        /// </summary>
        public Guid PageEditId { get; set; }

        /// <summary>
        /// 隐藏的编辑列ID
        /// </summary>
        public ICollection<string> HiddenEditColumnIds { get; set; }

        /// <summary>
        /// 自定义的编辑列
        /// </summary>
        public ICollection<T_FM_USER_C_C_EDIT_COL> EditColumns { get; set; }
    }
}

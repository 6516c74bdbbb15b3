using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// SaveTableUserCustomInfoModel
    /// </summary>
    public class SaveTableUserCustomInfoModel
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
        /// 表格ID
        /// </summary>
        public Guid PageTableId { get; set; }

        /// <summary>
        /// 隐藏的列ID
        /// </summary>
        public ICollection<string> HiddenColumnIds { get; set; }

        /// <summary>
        /// 自定义的列
        /// </summary>
        public ICollection<T_FM_USER_C_C_TABLE_COL> Columns { get; set; }

        /// <summary>
        /// 默认分页大小
        /// </summary>
        public int DefaultPageSize { get; set; }
    }
}

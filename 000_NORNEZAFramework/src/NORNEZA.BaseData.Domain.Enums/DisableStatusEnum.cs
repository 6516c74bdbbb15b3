using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 是否需要审批导入
    /// </summary>
    public enum DisableStatusEnum
    {
        /// <summary>
        /// 启用
        /// </summary>
        [Description("启用")]
        Enable = 0,

        /// <summary>
        /// 停用
        /// </summary>
        [Description("停用")]
        Disable = 1,
    }
}

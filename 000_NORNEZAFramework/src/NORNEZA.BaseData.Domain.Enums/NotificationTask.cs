using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 待办状态
    /// </summary>
    public enum NotificationTask
    {
        /// <summary>
        /// 未处理
        /// </summary>
        [Description("未处理")]
        Un = 0,

        /// <summary>
        /// 已处理
        /// </summary>
        [Description("已处理")]
        Have = 1,
    }
}

using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 待办类别
    /// </summary>
    public enum NotificationTaskEnum
    {
        /// <summary>
        /// 其他
        /// </summary>
        [Description("其他")]
        OTHER = 1,
    }
}

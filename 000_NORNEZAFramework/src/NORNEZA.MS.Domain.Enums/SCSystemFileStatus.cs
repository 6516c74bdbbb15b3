using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 制度文件状态
    /// </summary>
    public enum SCSystemFileStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        [Description("正常")]
        Normal = 0,

        /// <summary>
        /// 修订中
        /// </summary>
        [Description("修订中")]
        Changing = 1,

        /// <summary>
        /// 已修订
        /// </summary>
        [Description("已修订")]
        Changed = 2,

        /// <summary>
        /// 已废除
        /// </summary>
        [Description("已废除")]
        Abandon = 3,
    }
}

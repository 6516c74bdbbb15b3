using System.ComponentModel;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum EnableStatusEnum
    {
        /// <summary>
        /// 启用
        /// </summary>
        Enable = 0,


        /// <summary>
        /// 停用
        /// </summary>
        Disabled = 1,
    }
}

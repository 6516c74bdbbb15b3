using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 落实效果
    /// </summary>
    public enum DEALEFFECT
    {
        /// <summary>
        /// 未选
        /// </summary>
        [Description("未选")]
        NORMAL = 0,

        /// <summary>
        /// 有效
        /// </summary>
        [Description("有效")]
        EFFECTIVE = 1,

        /// <summary>
        /// 无效
        /// </summary>
        [Description("无效")]
        INVALID = 2,
    }
}

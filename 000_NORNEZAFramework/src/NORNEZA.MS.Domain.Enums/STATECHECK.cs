using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 安全检查状态
    /// </summary>
    public enum STATECHECK
    {
        /// <summary>
        /// 待督办
        /// </summary>
        [Description("待督办")]
        待督办 = 10,

        /// <summary>
        /// 待结束
        /// </summary>
        [Description("待结束")]
        待结束 = 20,
    }
}

using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 试题类型
    /// </summary>
    public enum SETestTypeEnum
    {
        /// <summary>
        /// 是非题
        /// </summary>
        [Description("是非题")]
        判断 = 0,

        /// <summary>
        /// 单选题
        /// </summary>
        [Description("单选题")]
        单选 = 1,

        /// <summary>
        /// 多选题
        /// </summary>
        [Description("多选题")]
        多选 = 2,
    }
}

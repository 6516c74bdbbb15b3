using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 参会人员性质
    /// </summary>
    public enum PersonNature
    {
        /// <summary>
        /// 内部
        /// </summary>
        [Description("内部")]
        INTERNAL = 0,

        /// <summary>
        /// 选定
        /// </summary>
        [Description("选定")]
        DEVELOP = 1,

        /// <summary>
        /// 主持人
        /// </summary>
        [Description("主持人")]
        HOST = 2,

        /// <summary>
        /// 记录人
        /// </summary>
        [Description("记录人")]
        RECORDER = 3,
    }
}

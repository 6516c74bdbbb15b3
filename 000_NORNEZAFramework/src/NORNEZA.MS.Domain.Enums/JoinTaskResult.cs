using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 是否参会
    /// </summary>
    public enum JoinTaskResult
    {
        /// <summary>
        /// 未确认
        /// </summary>
        [Description("未确认")]
        Default = 0,

        /// <summary>
        /// 参会
        /// </summary>
        [Description("参会")]
        HaveJoin = 10,

        /// <summary>
        /// 请假
        /// </summary>
        [Description("请假")]
        AskForLeave = 20,
    }
}

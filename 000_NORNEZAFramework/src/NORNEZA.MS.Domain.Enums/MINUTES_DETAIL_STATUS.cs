using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 会议决议落实状态
    /// </summary>
    public enum MINUTES_DETAIL_STATUS
    {
        /// <summary>
        /// 待落实
        /// </summary>
        [Description("待落实")]
        CREATE = 0,

        /// <summary>
        /// 暂存
        /// </summary>
        [Description("暂存")]
        BACK = 10,

        /// <summary>
        /// 已反馈
        /// </summary>
        [Description("已反馈")]
        FEEDBACK = 20,

        /// <summary>
        /// 已确认
        /// </summary>
        [Description("已确认")]
        RESPONSE = 30,
    }
}

using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 会议人员类型
    /// </summary>
    public enum SCMEETINGPERSONTYPE
    {
        /// <summary>
        /// 出席
        /// </summary>
        [Description("出席")]
        AUTOFUZZYJOIN = 0,

        /// <summary>
        /// 参会
        /// </summary>
        [Description("参会")]
        JOIN = 1,

        /// <summary>
        /// 评审
        /// </summary>
        [Description("评审")]
        REVIEW = 2,

        /// <summary>
        /// 列席
        /// </summary>
        [Description("列席")]
        SPECIAL = 3,
    }
}

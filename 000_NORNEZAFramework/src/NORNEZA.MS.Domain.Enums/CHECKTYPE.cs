/*
 * Ways a meeting-content item can be chosen; each Description repeats the member name, so the
 * labels are English identifiers.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 会议内容选择方式
    /// </summary>
    public enum CHECKTYPE
    {
        [Description("RADION")]
        RADION = 1,
        [Description("CHECKTYPE")]
        CHECKTYPE = 2,
        [Description("NOTDEAL")]
        NOTDEAL = 3,
    }
}

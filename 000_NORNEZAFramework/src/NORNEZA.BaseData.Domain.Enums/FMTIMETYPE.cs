/*
 * Time-limit kinds for a to-do, stored as 0 to 3; each Description attribute holds the display
 * text for its value.
 */
using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 待办的时间限制类型
    /// </summary>
    public enum FMTIMETYPE
    {
        [Description("不限制")]
        不限制 = 0,

        [Description("指定日期")]
        指定日期 = 1,

        [Description("时间范围内")]
        时间范围内 = 2,

        [Description("延迟时间")]
        延迟时间 = 3,
    }
}

/*
 * Stages of a safety-awareness survey: filling in, launched and ended, numbered 0 to 2 with
 * matching Description labels.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 安全意识调查状态
    /// </summary>
    public enum SESafeSurveyStatus
    {
        [Description("填写")]
        填写 = 0,
        [Description("发起")]
        发起 = 1,
        [Description("结束")]
        结束 = 2,
    }
}

/*
 * States of a training-needs survey, numbered 0 to 4.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 培训需求调查状态
    /// </summary>
    public enum SETrainSurveyStatus
    {
        [Description("未发布")]
        未发布 = 0,
        [Description("已发布")]
        已发布 = 1,
        [Description("审阅中")]
        审阅中 = 2,
        [Description("已完成")]
        已完成 = 3,
        /// <summary>
        /// Finish is the only member whose Description is an English word rather than a Chinese
        /// label.
        /// </summary>
        [Description("Finish")]
        Finish = 4,
    }
}

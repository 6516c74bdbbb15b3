/*
 * States of a training-effect survey: waiting to be filled out, filled out, then finished; the
 * Description labels repeat the member names.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 培训效果评估调查状态
    /// </summary>
    public enum SETrainningEffectSurveyStatus
    {
        [Description("WAITING_FILLOUT")]
        WAITING_FILLOUT = 0,
        [Description("FILLOUTED")]
        FILLOUTED = 1,
        [Description("Finish")]
        Finish = 2,
    }
}

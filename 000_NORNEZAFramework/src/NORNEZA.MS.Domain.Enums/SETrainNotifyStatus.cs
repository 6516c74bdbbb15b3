/*
 * States of a person on a training notice, numbered 0 through 4; the Description labels repeat the
 * member names.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 培训通知人员状态
    /// </summary>
    public enum SETrainNotifyStatus
    {
        [Description("CREATE")]
        CREATE = 0,
        [Description("NotAttend")]
        NotAttend = 1,
        [Description("NotNeeded")]
        NotNeeded = 2,
        [Description("NotRecord")]
        NotRecord = 3,
        [Description("Finish")]
        Finish = 4,
    }
}

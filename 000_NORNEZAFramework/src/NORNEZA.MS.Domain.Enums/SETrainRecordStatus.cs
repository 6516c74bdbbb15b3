/*
 * Lifecycle of a training record, numbered in order: saved, waiting for sign-in, recording, then
 * ended, each with a Chinese Description label.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 培训记录状态
    /// </summary>
    public enum SETrainRecordStatus
    {
        [Description("保存")]
        SAVED = 0,
        [Description("待签到")]
        WAITING_SIGN = 1,
        [Description("记录中")]
        RECORDING = 2,
        [Description("结束")]
        END = 3,
    }
}

/*
 * Sign-in state of a three-level safety training record: 0 waits for sign-in and 1 is signed in.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 三级安全教育记录状态
    /// </summary>
    public enum SEThreeLevelSafeTrainRecordStatus
    {
        [Description("待签到")]
        待签到 = 0,
        [Description("已签到")]
        已签到 = 1,
    }
}

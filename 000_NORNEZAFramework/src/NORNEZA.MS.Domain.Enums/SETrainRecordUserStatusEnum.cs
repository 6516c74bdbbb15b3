using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 培训人员状态
    /// </summary>
    public enum SETrainRecordUserStatusEnum
    {
        /// <summary>
        /// 参加
        /// </summary>
        [Description("参加")]
        NOTSIGN = 0,

        /// <summary>
        /// 请假
        /// </summary>
        [Description("请假")]
        LEAVE = 1,

        /// <summary>
        /// 缺席
        /// </summary>
        [Description("缺席")]
        ABSENT = 2,
    }
}

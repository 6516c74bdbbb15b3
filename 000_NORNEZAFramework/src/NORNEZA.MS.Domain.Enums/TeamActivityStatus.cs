namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 班组安全活动状态
    /// </summary>
    public enum TeamActivityStatus
    {
        /// <summary>
        /// 已提交，待签到
        /// </summary>
        COMPLETE = 1,

        /// <summary>
        /// 全部签到，结束
        /// </summary>
        END = 2,
    }
}

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 检查频率
    /// </summary>
    public enum BSPLANCHECKFREQUENCYEnum
    {
        /// <summary>
        /// 每天
        /// </summary>
        EveryDay = 0,

        /// <summary>
        /// 每周
        /// </summary>
        EveryWeek = 1,

        /// <summary>
        /// 每月
        /// </summary>
        EveryMonth = 2,
    }
}

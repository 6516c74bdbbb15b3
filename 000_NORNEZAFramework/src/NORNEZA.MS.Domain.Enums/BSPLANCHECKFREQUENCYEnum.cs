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
        Day = 0,

        /// <summary>
        /// 每周
        /// </summary>
        Week = 1,

        /// <summary>
        /// 每月
        /// </summary>
        Month = 2,

        /// <summary>
        /// 每季度
        /// </summary>
        Quarter = 3,

        /// <summary>
        /// 每年
        /// </summary>
        Year = 4,

        /// <summary>
        /// 即时
        /// </summary>
        Immediately = 5,

        /// <summary>
        /// 单项
        /// </summary>
        SingleProject = 6,
    }
}

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 是否状态
    /// </summary>
    public enum WFDisableStatusEnum
    {
        /// <summary>
        /// 是
        /// </summary>
        Enable = 0,
        /// <summary>
        /// 否
        /// </summary>
        Disable = 1,

        /// <summary>
        /// 脱机，不再运行
        /// </summary>
        脱机 = 1,
    }
}

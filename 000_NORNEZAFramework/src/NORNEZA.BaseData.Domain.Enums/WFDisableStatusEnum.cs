namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 停用状态
    /// </summary>
    public enum WFDisableStatusEnum
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 脱机，不再运行
        /// </summary>
        脱机 = 1,
    }
}

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum FMEnableStatus
    {
        /// <summary>
        /// 启用
        /// </summary>
        Enable = 0,
        /// <summary>
        /// 停用
        /// </summary>
        Disable = 1,
    }
}

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态（ENABLE_STATUS）
    /// </summary>
    public enum FMEnableStatus
    {
        /// <summary>启用</summary>
        启用 = 0,
        /// <summary>禁用</summary>
        禁用 = 1,
    }
}

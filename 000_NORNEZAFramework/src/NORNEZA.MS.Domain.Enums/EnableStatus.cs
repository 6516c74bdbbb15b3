namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum EnableStatus
    {
        /// <summary>
        /// 启用
        /// </summary>
        Enable = 0,
    }
}

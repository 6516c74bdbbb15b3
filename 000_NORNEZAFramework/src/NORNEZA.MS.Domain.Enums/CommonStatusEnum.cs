namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 通用状态
    /// </summary>
    public enum CommonStatusEnum
    {
        /// <summary>
        /// 启用
        /// </summary>
        启用 = 0,
    }
}

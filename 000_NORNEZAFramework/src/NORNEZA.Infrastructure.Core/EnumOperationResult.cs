namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 操作结果
    /// </summary>
    public enum EnumOperationResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
    }
}

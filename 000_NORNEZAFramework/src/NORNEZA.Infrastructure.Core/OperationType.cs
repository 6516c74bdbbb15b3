namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 操作码（SafeExecute 的 code）
    /// </summary>
    public static class OperationType
    {
        /// <summary>
        /// 读取
        /// </summary>
        public const int Read = 1;
    }
}

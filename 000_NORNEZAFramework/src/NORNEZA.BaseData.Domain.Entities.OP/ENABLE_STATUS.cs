namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 启用状态（ENABLE_STATUS 列的取值）
    /// </summary>
    public static class ENABLE_STATUS
    {
        /// <summary>
        /// 启用
        /// </summary>
        public const int _0ENABLE = 0;
    }
}

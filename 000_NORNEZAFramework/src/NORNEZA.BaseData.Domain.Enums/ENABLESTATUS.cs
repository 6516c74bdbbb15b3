namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态的取值（与 ENABLE_STATUS 列比较）
    /// </summary>
    public static class ENABLESTATUS
    {
        /// <summary>
        /// 启用
        /// </summary>
        public const int ENABLE = 0;

        /// <summary>
        /// 启用
        /// </summary>
        public const int STATUS_00000 = 0;
    }
}

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum ENUM_BASE_ENABLE_STATUS
    {
        /// <summary>
        /// 启用
        /// </summary>
        ENABLE = 0,
    }
}

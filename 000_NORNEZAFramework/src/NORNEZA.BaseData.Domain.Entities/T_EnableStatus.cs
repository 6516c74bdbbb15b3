namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum T_EnableStatus
    {
        /// <summary>
        /// 启用
        /// </summary>
        启用 = 0,
    }
}

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum PFEnableStatusEnum
    {
        /// <summary>
        /// 启用
        /// </summary>
        Enabled = 0,
    }
}

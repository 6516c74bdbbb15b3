namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum ENABLESTATUS
    {
        /// <summary>
        /// 启用
        /// </summary>
        ENABLE = 0,
    }
}

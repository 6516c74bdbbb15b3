namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 修改类型
    /// </summary>
    public enum HMModifyEnum
    {
        /// <summary>
        /// 未修改
        /// </summary>
        UnModify = 0,
    }
}

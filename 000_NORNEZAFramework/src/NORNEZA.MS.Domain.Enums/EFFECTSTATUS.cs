namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 生效状态
    /// </summary>
    public enum EFFECTSTATUS
    {
        /// <summary>
        /// 有效
        /// </summary>
        YX = 0,
    }
}

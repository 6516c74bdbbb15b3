namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 交接班检查情况
    /// </summary>
    public enum T_CHENG_SHIFR_STATUS
    {
        /// <summary>
        /// 正常
        /// </summary>
        正常 = 0,

        /// <summary>
        /// 异常
        /// </summary>
        异常 = 1,
    }
}

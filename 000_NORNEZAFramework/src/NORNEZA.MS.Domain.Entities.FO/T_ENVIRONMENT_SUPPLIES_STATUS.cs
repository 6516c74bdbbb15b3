namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 环境与物资情况
    /// </summary>
    public enum T_ENVIRONMENT_SUPPLIES_STATUS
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

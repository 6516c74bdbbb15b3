namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 评价类型
    /// </summary>
    public enum HMRiskTypeEnmu
    {
        /// <summary>
        /// 风险评价
        /// </summary>
        RISK_EVALUATION = 1,
        /// <summary>
        /// 危害评价
        /// </summary>
        HAZARD_EVALUATION = 2,

        /// <summary>
        /// 风险
        /// </summary>
        RISK = 0,
    }
}

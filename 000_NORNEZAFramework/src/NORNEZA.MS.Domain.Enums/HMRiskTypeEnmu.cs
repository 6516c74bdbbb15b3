namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 评价类型
    /// </summary>
    public enum HMRiskTypeEnmu
    {
        /// <summary>
        /// 风险
        /// </summary>
        RISK = 0,

        /// <summary>
        /// 职业危害
        /// </summary>
        HAZARD_EVALUATION = 1,
    }
}

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 评价等级
    /// </summary>
    public enum EvaluateLevelEnum
    {
        /// <summary>
        /// 重大风险
        /// </summary>
        Major = 1,

        /// <summary>
        /// 较大风险
        /// </summary>
        Large = 2,

        /// <summary>
        /// 一般风险
        /// </summary>
        General = 3,

        /// <summary>
        /// 低风险
        /// </summary>
        Lower = 4,
    }
}

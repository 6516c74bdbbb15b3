namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 安全检查创建方式
    /// </summary>
    public enum CREACTTYPEEnum
    {
        /// <summary>
        /// 危险源辨识触发
        /// </summary>
        HemAppertainEvaluation = 1,
    }
}

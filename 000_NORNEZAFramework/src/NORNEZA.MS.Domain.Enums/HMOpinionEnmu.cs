namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 意见
    /// </summary>
    public enum HMOpinionEnmu
    {
        /// <summary>
        /// 待处理
        /// </summary>
        Wait = 0,

        /// <summary>
        /// 同意
        /// </summary>
        Approved = 1,

        /// <summary>
        /// 不同意
        /// </summary>
        Disapproved = 2,
    }
}

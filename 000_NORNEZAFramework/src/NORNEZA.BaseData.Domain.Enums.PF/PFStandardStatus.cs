namespace NORNEZA.BaseData.Domain.Enums.PF
{
    /// <summary>
    /// 单据标准状态
    /// </summary>
    public enum PFStandardStatus
    {
        /// <summary>
        /// 处理中
        /// </summary>
        Processing = 10,

        /// <summary>
        /// 已确认
        /// </summary>
        Confirmed = 20,
    }
}

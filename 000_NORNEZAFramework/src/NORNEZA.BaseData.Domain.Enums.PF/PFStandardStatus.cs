namespace NORNEZA.BaseData.Domain.Enums.PF
{
    /// <summary>
    /// 标准单据状态
    /// </summary>
    public enum PFStandardStatus
    {
        Draft = 0,
        Approving = 1,
        Archived = 2,
        驳回 = 3,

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

namespace NORNEZA.MS.Domain.Enum
{
    /// <summary>
    /// 单据状态（与单据的发布状态列比较）
    /// </summary>
    public static class BizBillStatus
    {
        /// <summary>
        /// 驳回
        /// </summary>
        public const int Reject = 9;
    }
}

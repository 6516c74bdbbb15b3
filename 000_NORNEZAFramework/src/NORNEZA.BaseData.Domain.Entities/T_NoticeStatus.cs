namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 待办状态
    /// </summary>
    public enum T_NoticeStatus
    {
        /// <summary>
        /// 未阅读（未处理）
        /// </summary>
        未阅读 = 0,
    }
}

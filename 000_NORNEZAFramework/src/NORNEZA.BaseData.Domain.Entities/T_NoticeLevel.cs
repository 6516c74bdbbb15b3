namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 消息级别
    /// </summary>
    public enum T_NoticeLevel
    {
        /// <summary>
        /// 紧急
        /// </summary>
        紧急 = 1,
    }
}

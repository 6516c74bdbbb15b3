namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 待办状态
    /// </summary>
    public enum FMNoticeStatusEnum
    {
        未办理 = 0,
        已办理 = 1,
        超过期限 = 2,

        /// <summary>
        /// 已完成
        /// </summary>
        已完成 = 1,


        /// <summary>
        /// 已完成超时
        /// </summary>
        已完成超时 = 2,


        /// <summary>
        /// 已读
        /// </summary>
        已读 = 3,
    }
}

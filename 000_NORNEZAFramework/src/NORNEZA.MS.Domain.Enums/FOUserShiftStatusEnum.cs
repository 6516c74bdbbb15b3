namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 人员处理状态
    /// </summary>
    public enum FOUserShiftStatusEnum
    {
        /// <summary>
        /// 未处理
        /// </summary>
        UnDo = 0,

        /// <summary>
        /// 已处理
        /// </summary>
        Done = 1,

        /// <summary>
        /// 处理中
        /// </summary>
        Dealing = 0,

        /// <summary>
        /// 已处理
        /// </summary>
        Dealed = 1,
    }
}

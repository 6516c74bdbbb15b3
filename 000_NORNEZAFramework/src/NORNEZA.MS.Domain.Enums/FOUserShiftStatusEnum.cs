namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 人员处理状态
    /// </summary>
    public enum FOUserShiftStatusEnum
    {
        /// <summary>
        /// 未完成
        /// </summary>
        未完成 = 0,

        /// <summary>
        /// 已完成
        /// </summary>
        已完成 = 1,

        /// <summary>
        /// 上岗（工作票审批通过）
        /// </summary>
        OnDuty = 2,

        /// <summary>
        /// 切换中
        /// </summary>
        切换中 = 3,
    }
}

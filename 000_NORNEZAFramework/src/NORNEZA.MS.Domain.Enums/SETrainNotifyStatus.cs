namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 培训通知状态
    /// </summary>
    public enum SETrainNotifyStatus
    {
        /// <summary>
        /// 生成
        /// </summary>
        生成 = 0,
    }
}

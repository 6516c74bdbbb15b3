namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 业务表单编码
    /// </summary>
    public enum BusinessCode
    {
        /// <summary>
        /// 作业活动记录查看
        /// </summary>
        FO021_SHOWPRINT = 0,

        /// <summary>
        /// 培训通知
        /// </summary>
        SE014 = 1,
    }
}

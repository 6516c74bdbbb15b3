namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 任务级别
    /// </summary>
    public enum TASKLEVEL
    {
        /// <summary>
        /// 一般
        /// </summary>
        M = 0,
    }
}

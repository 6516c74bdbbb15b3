namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 待办类型
    /// </summary>
    public enum TaskStatusEnum
    {
        /// <summary>
        /// 待办
        /// </summary>
        B = 0,
    }
}

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 排序方向
    /// </summary>
    public enum DbOrder
    {
        /// <summary>
        /// 升序
        /// </summary>
        ASC = 0,

        /// <summary>
        /// 降序
        /// </summary>
        DESC = 1,
    }
}

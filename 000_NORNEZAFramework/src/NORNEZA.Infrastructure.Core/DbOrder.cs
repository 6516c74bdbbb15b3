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

        /// <summary>
        /// 升序（另一写法）
        /// </summary>
        Asc = ASC,

        /// <summary>
        /// 降序（另一写法）
        /// </summary>
        Desc = DESC,

        /// <summary>
        /// 升序（另一写法）
        /// </summary>
        asc = ASC,
    }
}

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 分页返回结果
    /// </summary>
    public class PagedActionResult<T> : JsonActionResult<IEnumerable<T>>
    {
        /// <summary>
        /// 总行数
        /// </summary>
        public int TotalCount { get; set; }
    }
}

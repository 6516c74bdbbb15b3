namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 对每个元素执行操作
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}

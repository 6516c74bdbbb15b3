namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 集合的扩展
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 对每一项执行
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null) return;
            foreach (var item in source)
                action(item);
        }
    }
}

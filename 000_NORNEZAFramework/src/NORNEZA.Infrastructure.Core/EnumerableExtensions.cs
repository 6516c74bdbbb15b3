namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 集合的逐项处理
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 按键去重，保留每个键的第一项
        /// </summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
            => source.GroupBy(keySelector).Select(g => g.First());

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}

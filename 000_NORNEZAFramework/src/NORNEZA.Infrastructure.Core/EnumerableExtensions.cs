/*
 * Adds a ForEach that runs an action on every item, and a key-based Distinct that keeps the first
 * item for each key.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 对每个元素执行
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // ToList snapshots the source first, so the action can modify a source list without
            // breaking the loop.
            foreach (var item in source.ToList())
                action(item);
        }

        /// <summary>
        /// 按键去重，保留每个键的第一个元素
        /// </summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
            => source.GroupBy(keySelector).Select(g => g.First());
    }
}

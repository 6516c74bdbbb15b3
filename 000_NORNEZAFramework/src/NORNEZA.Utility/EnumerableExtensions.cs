namespace NORNEZA.Utility
{
    /// <summary>
    /// 集合的扩展
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 按键去重，保留每个键的第一项
        /// </summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.DistinctBy(keySelector);
        }
    }
}

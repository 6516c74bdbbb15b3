namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 集合的逐项处理
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}

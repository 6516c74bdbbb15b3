using System.Collections;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 参数检查：不满足时抛出带给定说明的 ArgumentException
    /// </summary>
    public static class ThrowArgumentException
    {
        /// <summary>
        /// 为 null 时抛出
        /// </summary>
        public static void CheckIfNull(object value, string message)
        {
            if (value == null)
                throw new ArgumentException(message);
        }

        /// <summary>
        /// 为 null 或无元素时抛出
        /// </summary>
        public static void CheckIfNullOrEmpty(IEnumerable value, string message)
        {
            if (value == null || !value.GetEnumerator().MoveNext())
                throw new ArgumentException(message);
        }
    }
}

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 类型转换，失败时为默认值
    /// </summary>
    public static class LibUtils
    {
        public static int ToInt(object value) => int.TryParse(value?.ToString(), out var result) ? result : 0;

        public static string ToString(object value) => value?.ToString() ?? string.Empty;
    }
}

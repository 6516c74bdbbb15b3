namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 分页返回结果
    /// </summary>
    public class PagedActionResult<T> : JsonActionResult<IEnumerable<T>>
    {
    }
}

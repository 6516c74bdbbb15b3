namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 列表结果
    /// </summary>
    public class ListResult<T> : JsonActionResult<List<T>>
    {
    }
}

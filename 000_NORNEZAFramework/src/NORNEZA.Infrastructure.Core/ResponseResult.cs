namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 接口结果
    /// </summary>
    public class ResponseResult<T> : JsonActionResult<T>
    {
    }
}

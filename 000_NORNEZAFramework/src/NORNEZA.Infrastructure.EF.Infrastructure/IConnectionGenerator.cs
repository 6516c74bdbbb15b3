/*
 * Contract for building a context's connection string from a prefix.
 */
namespace NORNEZA.Infrastructure.EF.Infrastructure
{
    /// <summary>
    /// 生成上下文使用的连接串
    /// </summary>
    public interface IConnectionGenerator
    {
        string GetConnection(string prefix);
    }
}

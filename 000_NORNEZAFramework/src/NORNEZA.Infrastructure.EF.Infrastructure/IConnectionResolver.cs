/*
 * Contract that returns the connection string of the current tenant's database.
 */
namespace NORNEZA.Infrastructure.EF.Infrastructure
{
    /// <summary>
    /// 解析当前租户库的连接串
    /// </summary>
    public interface IConnectionResolver
    {
        string Resolve();
    }
}

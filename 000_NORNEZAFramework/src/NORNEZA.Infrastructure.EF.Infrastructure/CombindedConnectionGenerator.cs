/*
 * Builds a connection string by putting the prefix in front of the resolver's current tenant
 * string.
 */
namespace NORNEZA.Infrastructure.EF.Infrastructure
{
    /// <summary>
    /// 连接串：前缀加上当前租户库的连接串
    /// </summary>
    public class CombindedConnectionGenerator : IConnectionGenerator
    {
        private readonly IConnectionResolver resolver;

        public CombindedConnectionGenerator(IConnectionResolver resolver)
        {
            this.resolver = resolver;
        }

        /// <summary>
        /// A null prefix is treated as empty, so the result is then the resolved string alone.
        /// </summary>
        public string GetConnection(string prefix) => (prefix ?? string.Empty) + resolver.Resolve();
    }
}

/*
 * Registers a DbContext whose SQLite connection string comes from the registered
 * IConnectionGenerator, using a prefix fixed at registration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using NORNEZA.Infrastructure.EF.Infrastructure;

namespace NORNEZA.Infrastructure.EF.Extensions
{
    /// <summary>
    /// 多租户上下文的注册
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// 注册上下文：每个请求用其租户库的连接（此处为 SQLite 库文件）
        /// </summary>
        public static IServiceCollection AddSqlServerPerConnection<TContext>(this IServiceCollection services, Action<ConnectionSettings> configure) where TContext : DbContext
        {
            var settings = new ConnectionSettings();
            // configure may be null, which leaves the prefix null; the settings are captured once,
            // here.
            configure?.Invoke(settings);
            // The lambda runs with the provider that resolves the context, so the generator, and
            // with it the tenant, is taken from there rather than at registration.
            services.AddDbContext<TContext>((provider, options) =>
                options.UseSqlite(provider.GetRequiredService<IConnectionGenerator>().GetConnection(settings.ConnectionPrefix)));
            return services;
        }
    }
}

/*
 * Resolves services from the current request's RequestServices through one shared static instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 服务定位：请求内取请求的作用域
    /// </summary>
    public class ServiceLocator
    {
        /// <summary>
        /// 实例
        /// </summary>
        public static ServiceLocator Instance { get; } = new ServiceLocator();

        /// <summary>
        /// 取服务，无注册时为 null
        /// </summary>
        public T GetService<T>()
        {
            // When there is no current context or no request services, the method returns
            // default(T) instead of throwing.
            var provider = HttpContext.Current?.RequestServices;
            return provider == null ? default(T) : provider.GetService<T>();
        }
    }
}

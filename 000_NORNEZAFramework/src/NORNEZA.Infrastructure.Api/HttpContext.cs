/*
 * Holds the registered IHttpContextAccessor in a static field so code without injection can reach
 * the current request.
 */
using Microsoft.AspNetCore.Http;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 当前请求的 HttpContext
    /// </summary>
    public static class HttpContext
    {
        private static IHttpContextAccessor accessor;

        /// <summary>
        /// 注册访问器
        /// </summary>
        public static void Register(IHttpContextAccessor httpContextAccessor)
        {
            // Until this runs, Current returns null.
            accessor = httpContextAccessor;
        }

        /// <summary>
        /// 当前请求，请求外为 null
        /// </summary>
        public static Microsoft.AspNetCore.Http.HttpContext Current => accessor?.HttpContext;
    }
}

/*
 * Resolves the tenant's connection before the rest of the pipeline runs, and answers 400 with the
 * error message when the tenant is not registered.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace NORNEZA.Infrastructure.EF.Infrastructure
{
    /// <summary>
    /// 请求开始时解析租户，填入请求的 TenantInfo
    /// </summary>
    public class TenantInfoMiddleware
    {
        private readonly RequestDelegate next;

        public TenantInfoMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(Microsoft.AspNetCore.Http.HttpContext context)
        {
            var resolver = context.RequestServices.GetRequiredService<IConnectionResolver>();
            try
            {
                // The return value is discarded; only the side effect matters, because the
                // header-based resolver stores the string in TenantInfo.
                resolver.Resolve();
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is handled here, and the pipeline stops without
                // calling next.
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                await context.Response.WriteAsync(ex.Message);
                return;
            }
            await next(context);
        }
    }
}

/*
 * Stores the string it finds, together with the tenant name, in the injected TenantInfo so that
 * later calls reuse it. The static lookup also serves CommonService when a query names another
 * tenant's database.
 */
using Microsoft.AspNetCore.Http;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core.Utils;

namespace NORNEZA.Infrastructure.EF.Infrastructure
{
    /// <summary>
    /// 由请求头 Tenant 取租户库：连接串以 ConnDataKey 加密存于 Redis 的 TenantConnKey + 租户编码下；
    /// 无请求头时用 default 连接串
    /// </summary>
    public class HttpHeaderSqlConnectionResolver : IConnectionResolver
    {
        /// <summary>
        /// 租户的请求头
        /// </summary>
        public const string TenantHeader = "Tenant";

        private readonly IHttpContextAccessor accessor;
        private readonly TenantInfo tenantInfo;

        public HttpHeaderSqlConnectionResolver(IHttpContextAccessor accessor, TenantInfo tenantInfo)
        {
            this.accessor = accessor;
            this.tenantInfo = tenantInfo;
        }

        public string Resolve()
        {
            // Once Conn is set, later calls on the same TenantInfo return it without reading the
            // header again.
            if (!string.IsNullOrEmpty(tenantInfo.Conn))
                return tenantInfo.Conn;
            // A missing HttpContext or a missing header gives an empty string, which takes the
            // default branch.
            var tenant = accessor.HttpContext?.Request.Headers[TenantHeader].ToString();
            if (string.IsNullOrEmpty(tenant))
            {
                tenantInfo.Conn = ConfigurationManager.ConnectionStrings["default"];
                return tenantInfo.Conn;
            }
            tenantInfo.Name = tenant;
            tenantInfo.Conn = GetTenantConnection(tenant);
            return tenantInfo.Conn;
        }

        /// <summary>
        /// 租户库的连接串；租户未登记时报错
        /// </summary>
        public static string GetTenantConnection(string tenant)
        {
            var key = ConfigurationManager.AppSettings["TenantConnKey"] + tenant;
            // An unregistered tenant throws InvalidOperationException, which TenantInfoMiddleware
            // turns into a 400 response.
            if (!CsRedisManager.KeyExists(key))
                throw new InvalidOperationException("租户不存在：" + tenant);
            return EncryptHelper.AesDecrypt(CsRedisManager.StringGet<string>(key), ConfigurationManager.AppSettings["ConnDataKey"]);
        }
    }
}

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 当前请求的租户：编码与其库的连接串
    /// </summary>
    public class TenantInfo
    {
        /// <summary>
        /// 租户编码（请求头 Tenant），无则为空
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 租户库的连接串
        /// </summary>
        public string Conn { get; set; }
    }
}

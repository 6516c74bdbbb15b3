namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 登录用户：请求头的用户与请求的租户
    /// </summary>
    public class LoginUserInfo
    {
        /// <summary>
        /// 用户（请求头 userid）
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 租户：请求头 Tenant 的租户的机构 ID（无则为空 Guid）
        /// </summary>
        public Guid TENANT_ID { get; set; }
    }
}

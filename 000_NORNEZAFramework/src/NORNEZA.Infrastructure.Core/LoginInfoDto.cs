namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 登录信息（请求头中的 JSON；缺省为当前会话的用户）
    /// </summary>
    public class LoginInfoDto
    {
        /// <summary>用户ID</summary>
        public Guid ID { get; set; } = NORNEZA.Infrastructure.Api.AppContext.CurrentSession?.UserID ?? Guid.Empty;

        /// <summary>用户类型（"切换用户"：按该用户的部门取数）</summary>
        public string UserType { get; set; }
    }
}

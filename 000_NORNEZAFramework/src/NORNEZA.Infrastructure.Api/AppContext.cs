using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 应用上下文
    /// </summary>
    public static class AppContext
    {
        /// <summary>
        /// 当前请求的会话
        /// </summary>
        public static ISession CurrentSession => ServiceLocator.Instance.GetService<ISessionProvider>()?.GetSession();

        /// <summary>
        /// 最近取得的微信 token
        /// </summary>
        public static WeixinToken WxToken { get; set; }
    }
}

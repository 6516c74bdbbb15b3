namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 微信接口的 access_token 应答
    /// </summary>
    public class WeixinToken
    {
        public string access_token { get; set; }

        public int expires_in { get; set; }

        /// <summary>
        /// 错误码，成功时为空
        /// </summary>
        public string errcode { get; set; }
    }
}
